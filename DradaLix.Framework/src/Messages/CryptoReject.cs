/*
 * Order rejection carrying the order details, a RejectNo, a Guid TransactionNo and a RejectReason;
 * CryptoOrderStatusInfo turns it into a REJECTED status.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class CryptoReject : UserCryptoExecutionData {
    #region Properties
    public string ClientOrderId { get; set; }
    public long RejectNo { get; set; }
    public Guid TransactionNo { get; set; }
    public string Symbol { get; set; }
    public CryptoOrderSide Side { get; set; }
    public CryptoOrderType OrderType { get; set; }
    public CryptoTimeInForce TimeInForce { get; set; }
    public decimal Price { get; set; }
    public decimal StopPrice { get; set; }
    /// <summary>
    /// CryptoOrderStatusInfo derives remaining shares as EntryShares minus RejectShares, so 10
    /// entered and 3 rejected leaves 7. Nothing checks RejectShares against EntryShares; if it is
    /// larger, the remainder goes negative, for example 5 - 8 = -3.
    /// </summary>
    public decimal EntryShares { get; set; }
    public decimal RejectShares { get; set; }
    public string Exchange { get; set; }
    public string Method { get; set; }
    public string RejectReason { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Every property plus TicketNo and both timestamps goes into one line, with current-culture
    /// formatting of decimals and times.
    /// </summary>
    public override string ToString() {
      return "CryptoReject:: ClientOrderId: " + ClientOrderId + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "RejectNo", RejectNo, "TicketNo", TicketNo, "TransactionNo", TransactionNo) +
             "UserName: " + UserName + ", AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", Side, "OrderType", OrderType, "TimeInForce", TimeInForce) +
             string.Format("{0}: {1}, {2}: {3}, ", "EntryShares", EntryShares, "RejectShares", RejectShares) +
             string.Format("{0}: {1}, {2}: {3}, ", "Price", Price, "StopPrice", StopPrice) +
             "Exchange: " + Exchange + ", Method: " + Method + ", RejectReason: " + RejectReason + ", " +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
