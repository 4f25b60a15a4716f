/*
 * Marks a cancel as in progress; on top of the cancel ticket and transaction numbers it carries
 * only the cancel and original client order ids.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class CryptoCancelling : CryptoExecutionCancelMessage {
    #region Properties
    /// <summary>
    /// Only these two ids are carried, so CryptoOrderStatusInfo pairs this message with the order's
    /// CryptoSending to supply the symbol, side, prices and shares.
    /// </summary>
    public string ClientOrderId { get; set; }
    public string OriginalClientOrderId { get; set; }
    #endregion

    #region Methods
    public override string ToString() {
      return "CryptoCancelling:: ClientOrderId: " + ClientOrderId + ", OriginalClientOrderId: " + OriginalClientOrderId + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo, "TransactionNo", TransactionNo) +
             "UserName: " + UserName + ", AccountName: " + AccountName + ", " +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
