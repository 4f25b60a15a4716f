/*
 * Request for the status of one order in a named account. The order is given either by a client
 * order id or by a ticket number.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public class EquityOrderStatusRequest : MessageWithId
    {
        public EquityOrderStatusRequest() : base(0) { }

        public EquityOrderStatusRequest(int requestId) : base(requestId) { }
        public string AccountName { get; set; }

        public string ClientOrderId { get; set; }

        /// <summary>
        /// TicketNo is nullable, so it stays null when the order is identified only by
        /// ClientOrderId.
        /// </summary>
        public long? TicketNo { get; set; }
    }
}
