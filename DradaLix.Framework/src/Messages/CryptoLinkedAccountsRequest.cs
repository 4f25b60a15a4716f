/*
 * Request message for linked crypto accounts. It carries no fields beyond its request id, which
 * defaults to 0.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoLinkedAccountsRequest : MessageWithId
    {

        public CryptoLinkedAccountsRequest() : base(0)
        {
        }

        public CryptoLinkedAccountsRequest(int requestId) : base(requestId)
        {
        }
    }
}
