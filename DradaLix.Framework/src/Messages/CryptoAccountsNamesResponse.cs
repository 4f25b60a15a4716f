/*
 * Reply message that carries a list of crypto account names for a request id. The list is stored
 * as the caller passed it, and it stays null after the parameterless constructor.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoAccountsNamesResponse : MessageWithId
    {
        public List<string> AccountNames { get; set; }

        public CryptoAccountsNamesResponse() : base(0)
        {
        }

        public CryptoAccountsNamesResponse(int requestId, List<string> accountNames) : base(requestId)
        {
            RequestId = requestId;
            AccountNames = accountNames;
        }
    }
}
