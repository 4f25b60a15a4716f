/*
 * Request for linked accounts that carries nothing but its request id, which is zero when built
 * without arguments.
 */
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesLinkedAccountsRequest : MessageWithId
	{
		public FuturesLinkedAccountsRequest() : base(0) { }

		public FuturesLinkedAccountsRequest(int requestId) : base(requestId) { }
	}
}
