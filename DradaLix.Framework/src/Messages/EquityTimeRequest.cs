/*
 * Time request that carries nothing beyond its request id. The parameterless constructor uses id
 * 0.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Interfaces.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public class EquityTimeRequest : MessageWithId
    {
        public EquityTimeRequest() : base(0) { }
        public EquityTimeRequest(int requestId) : base(requestId){ }

    }
}
