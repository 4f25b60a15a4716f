using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Sent by an execution server to a client application to notify
    /// about equity delivery.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public class EquityDeliveryConfirmation : EquityExecutionDeliveryMessage
    {
        /// <summary>
        /// Gets or sets reference equity account name.
        /// </summary>
        public string ReferenceAccountName { get; set; }

        /// <summary>
        /// DeliveryTicketNo, TicketNo, TransactionNo, UserName and AccountName are inherited.
        /// TransactionNo prints without a space after its colon, for example "TransactionNo:3". A
        /// null ReferenceAccountName prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}:: {1}: {2}, {3}: {4}, {5}:{6}, ",
                                  "EquityDeliveryConfirmation", "TicketNo", TicketNo, "DeliveryTicketNo", DeliveryTicketNo, "TransactionNo", TransactionNo) +
                   "UserName: " + UserName + ", " + "AccountName: " + AccountName + ", " + "ReferenceAccountName: " + ReferenceAccountName + ", " + 
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
