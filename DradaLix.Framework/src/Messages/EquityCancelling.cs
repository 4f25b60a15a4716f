using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Sent by an execution server to a client application to notify
    /// about equity order that is being cancelled.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public sealed class EquityCancelling : EquityExecutionCancelMessage
    {
        /// <summary>
        /// Gets or sets client order id.
        /// </summary>
        public string ClientOrderId { get; set; }

        /// <summary>
        /// Gets or sets original client order id.
        /// </summary>
        public string OriginalClientOrderId { get; set; }

        /// <summary>
        /// Prints only the identifiers, user, account and times. TransactionNo has no space after
        /// its colon, for example "TransactionNo:7". Null strings print as empty text.
        /// </summary>
        public override string ToString()
        {
            return "EquityCancelling:: " + "ClientOrderId: " + ClientOrderId + ", " + "OriginalClientOrderId: " + OriginalClientOrderId + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}:{5}, ", 
                                  "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo, "TransactionNo", TransactionNo) +

                   "UserName: " + UserName + ", " + "AccountName: " + AccountName + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
