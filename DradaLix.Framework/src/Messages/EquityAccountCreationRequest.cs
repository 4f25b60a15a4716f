/*
 * Request message that carries a user name and the account information to create, along with a
 * request id. The parameterless constructor chains to the id constructor, so the id starts at 0.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class EquityAccountCreationRequest : MessageWithId
    {
        public EquityAccountCreationRequest() : this(0) { }
        public EquityAccountCreationRequest(int requestId) : base(requestId) { }

        public string UserName { get; set; }

        public EquityAccountInfo EquityAccountInfo { get; set; }
    }
}
