/*
 * Exported packet asking to update one equity account's info. The parameterless constructor passes
 * request id 0 to MessageWithId, and the other passes the caller's id.
 */
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class EquityAccountInfoUpdateRequest : MessageWithId
    {
        public EquityAccountInfo AccountInfo { get; set; }

        public EquityAccountInfoUpdateRequest() : base(0)
        { }

        public EquityAccountInfoUpdateRequest(int requestId)
            : base(requestId)
        { }
    }
}
