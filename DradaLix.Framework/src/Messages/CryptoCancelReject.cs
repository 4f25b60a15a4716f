/*
 * Cancel rejection message that echoes the order's details together with a RejectReason.
 * CryptoOrderStatusInfo turns it into a CANCEL_REJECTED status on its own, with no CryptoSending.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class CryptoCancelReject : CryptoExecutionCancelMessage {
    #region Properties
    public string ClientOrderId { get; set; }
    public string OriginalClientOrderId { get; set; }
    public string Symbol { get; set; }
    /// <summary>
    /// Side, order type, prices, shares and IsHidden are nullable, so a reject can leave them
    /// unset; TimeInForce is not nullable and defaults to the enum's zero value when not assigned.
    /// </summary>
    public CryptoOrderSide? Side { get; set; }
    public CryptoOrderType? OrderType { get; set; }
    public CryptoTimeInForce TimeInForce { get; set; }
    public decimal? Price { get; set; }
    public decimal? StopPrice { get; set; }
    public decimal? EntryShares { get; set; }
    public string Exchange { get; set; }
    public string Method { get; set; }
    public bool? IsHidden { get; set; }
    public string RejectReason { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// A null value prints as empty text in the string.Format sections, so a missing price appears
    /// as "Price: ," in the line.
    /// </summary>
    public override string ToString() {
      return "CryptoCancelReject:: ClientOrderId: " + ClientOrderId + ", OriginalClientOrderId: " + OriginalClientOrderId + ", " +
             string.Format("{0}: {1}, {2}: {3}, ", "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo) +
             "UserName: " + UserName + ", AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Side", Side, "OrderType", OrderType, "TimeInForce", TimeInForce) +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "EntryShares", EntryShares, "Price", Price, "StopPrice", StopPrice) +
             "Exchange: " + Exchange + ", RejectReason: " + RejectReason + ", " +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
