/*
 * Reply message that carries a CryptoOrderStatusInfo for a request id. The parameterless and
 * id-only constructors leave StatusInfo null. Only the two-argument constructor or the setter
 * fills it.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoOrderStatusResponse : MessageWithId
    {
        public CryptoOrderStatusInfo StatusInfo { get; set; }

        public CryptoOrderStatusResponse(int requestId) : base(requestId)
        {
        }

        public CryptoOrderStatusResponse() : base(0)
        {
        }

        public CryptoOrderStatusResponse(int requestId, CryptoOrderStatusInfo statusInfo) : base(requestId)
        {
            StatusInfo = statusInfo;
        }
    }
}
