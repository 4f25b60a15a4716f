/*
 * Exported request carrying one FuturesAccountInfo to update, with an optional request id for
 * MessageWithId.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesAccountInfoUpdateRequest : MessageWithId
    {
        public FuturesAccountInfo AccountInfo { get; set; }

        /// <summary>
        /// Without an argument the request id passed to the base is 0.
        /// </summary>
        public FuturesAccountInfoUpdateRequest() : base(0)
        {
        }

        public FuturesAccountInfoUpdateRequest(int requestId) : base(requestId)
        {
        }
    }
}
