/*
 * Request message naming one account, exported and marked as a packet; built without arguments it
 * carries request id 0.
 */
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesAccountInfoRequest : MessageWithId
	{
		public FuturesAccountInfoRequest() : base(0) { }

		public FuturesAccountInfoRequest(int requestId) : base(requestId) { }

		public string AccountName { get; set; }
	}
}
