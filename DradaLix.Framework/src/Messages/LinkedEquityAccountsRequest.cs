/*
 * Request message for linked accounts that carries only its request id, which is 0 with the
 * parameterless constructor.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class LinkedEquityAccountsRequest : MessageWithId
    {
        public LinkedEquityAccountsRequest() : base(0) { }
        public LinkedEquityAccountsRequest(int requestId) : base(requestId) { }
    }
}
