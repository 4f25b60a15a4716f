/*
 * Reports an order as pending, with its full order details, the total EntryShares and the
 * PendShares still pending, plus a Guid TransactionNo.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using DradaLix.Utilities.PackageRegistration;
using Newtonsoft.Json;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public class CryptoPending : UserCryptoExecutionData {
    #region Properties
    public string ClientOrderId { get; set; }
    public string Symbol { get; set; }
    public CryptoOrderSide Side { get; set; }
    public CryptoOrderType OrderType { get; set; }
    public CryptoTimeInForce TimeInForce { get; set; }
    public decimal Price { get; set; }
    public decimal StopPrice { get; set; }
    public decimal EntryShares { get; set; }
    /// <summary>
    /// CryptoOrderStatusInfo copies PendShares into its RemainShares, so a pending order with
    /// EntryShares 10 and PendShares 10 shows 10 remaining.
    /// </summary>
    public decimal PendShares { get; set; }
    public string Exchange { get; set; }
    public string Method { get; set; }
    public bool IsHidden { get; set; }
    public Guid TransactionNo { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Builds one line of ids, user, account, order fields, timestamps, Method, IsHidden and
    /// TransactionNo; decimals and DateTime values use current-culture formatting.
    /// </summary>
    public override string ToString() {
      return string.Format("{0}:: {1}: {2}, {3}: {4}, ", "CryptoPending", "ClientOrderId", ClientOrderId, "TicketNo", TicketNo) +
             "UserName: " + UserName + ", AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", Side, "OrderType", OrderType, "TimeInForce", TimeInForce) +
             string.Format("{0}: {1}, {2}: {3}, ", "EntryShares", EntryShares, "PendShares", PendShares) +
             string.Format("{0}: {1}, {2}: {3}, ", "Price", Price, "StopPrice", StopPrice) +
             "Exchange: " + Exchange + " " + string.Format("{0}: {1}, {2}: {3}, {4}: {5}", "Time", Time, "ServerTime", ServerTime, "Method", Method) +
             string.Format("{0}: {1}, {2}: {3}", "IsHidden", IsHidden, "TransactionNo", TransactionNo);
    }
    #endregion
  }
}
