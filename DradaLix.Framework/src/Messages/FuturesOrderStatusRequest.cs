/*
 * Request for one order's status on an account, carrying a client order id and a ticket number
 * that may stay null; built without arguments it has request id 0.
 */
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesOrderStatusRequest : MessageWithId
	{
		public FuturesOrderStatusRequest() : base(0) { }

		public FuturesOrderStatusRequest(int requestId) : base(requestId) { }

		public string  AccountName      { get; set; }
		public string  ClientOrderId    { get; set; }
		public long?   TicketNo         { get; set; }
	}
}
