/*
 * Cancel confirmation for an order, reporting how many shares were cancelled and how many remain,
 * the cancel ticket and match numbers, and a CancelReason. CryptoOrderStatusInfo copies it into a
 * CANCELED status.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class CryptoCanceled : CryptoExecutionCancelMessage {
    #region Properties
    public string ClientOrderId { get; set; }
    public string OriginalClientOrderId { get; set; }
    /// <summary>
    /// MatchNo is a plain long here, while CryptoOrderStatusInfo holds it as long? and fills it
    /// from this message.
    /// </summary>
    public long MatchNo { get; set; }
    public string Symbol { get; set; }
    public CryptoOrderSide Side { get; set; }
    public CryptoOrderType OrderType { get; set; }
    public CryptoTimeInForce TimeInForce { get; set; }
    public decimal Price { get; set; }
    public decimal StopPrice { get; set; }
    /// <summary>
    /// EntryShares, CanceledShares and RemainShares are each set separately by the sender; the
    /// class computes none of them from the others.
    /// </summary>
    public decimal EntryShares { get; set; }
    public decimal CanceledShares { get; set; }
    public decimal RemainShares { get; set; }
    public string Exchange { get; set; }
    public string Method { get; set; }
    public bool IsHidden { get; set; }
    public string CancelReason { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Writes every property plus TicketNo, TransactionNo and both timestamps, grouped into
    /// string.Format calls of up to four name-value pairs each.
    /// </summary>
    public override string ToString() {
      return "CryptoCanceled:: ClientOrderId: " + ClientOrderId + ", OriginalClientOrderId: " + OriginalClientOrderId + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, ", "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo, "TransactionNo", TransactionNo, "MatchNo", MatchNo) +
             "UserName: " + UserName + ", AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", Side, "OrderType", OrderType, "TimeInForce", TimeInForce) +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "EntryShares", EntryShares, "CanceledShares", CanceledShares, "RemainShares", RemainShares) +
             string.Format("{0}: {1}, {2}: {3}, ", "Price", Price, "StopPrice", StopPrice) +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, ", "Exchange", Exchange, "Method", Method, "IsHidden", IsHidden, "CancelReason", CancelReason) +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
