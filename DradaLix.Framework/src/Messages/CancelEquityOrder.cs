using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Sent by a client application to an execution server
    /// to request to cancel an equity order.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public sealed class CancelEquityOrder : BaseEquityOrder
    {
        /// <summary>
        /// Gets or sets cancel ticket number.
        /// </summary>
        public long CancelTicketNo { get; set; }

        /// <summary>
        /// Gets or sets original client order id.
        /// </summary>
        public string OriginalClientOrderId { get; set; }

        /// <summary>
        /// Gets or sets symbol.
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Readable form for logs. Null strings print as empty text, and Time and ServerTime use
        /// the current culture's date format. Symbol is declared on this class, while TicketNo,
        /// UserName and AccountName are inherited.
        /// </summary>
        public override string ToString()
        {
            return "CancelEquityOrder:: " + "ClientOrderId: " + ClientOrderId + ", " + "OriginalClientOrderId: " + OriginalClientOrderId + ", " +
                   string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", 
                                        "CancelTicketNo", CancelTicketNo, "TicketNo", TicketNo, "Symbol", Symbol) +

                   "UserName: " + UserName + ", " + "AccountName: " + AccountName + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
