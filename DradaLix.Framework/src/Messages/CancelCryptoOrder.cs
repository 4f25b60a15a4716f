/*
 * Cancel request carrying its own ClientOrderId alongside the OriginalClientOrderId of the order
 * it targets and a CancelTicketNo. CryptoOrderStatusInfo pairs it with the order's CryptoSending
 * to build a CANCEL_SENDING status.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class CancelCryptoOrder : BaseCryptoOrder {
    #region Properties
    public long CancelTicketNo { get; set; }
    public string OriginalClientOrderId { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Builds a single log line of ids, user, account and both timestamps; string.Format renders
    /// the numbers and DateTime values with the current culture.
    /// </summary>
    public override string ToString() {
      return "CancelCryptoOrder:: ClientOrderId: " + ClientOrderId + ", OriginalClientOrderId: " + OriginalClientOrderId + ", " +
             string.Format("{0}: {1}, {2}: {3}, ", "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo) +
             "UserName: " + UserName + ", AccountName: " + AccountName + ", " +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
