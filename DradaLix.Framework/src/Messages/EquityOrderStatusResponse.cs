/*
 * Reply message that carries one order's status information under the id of the request it
 * answers.
 */
using System.Composition;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class EquityOrderStatusResponse : MessageWithId
    {
        public EquityOrderStatusInfo StatusInfo { get; set; }

        /// <summary>
        /// This constructor sets only the id. StatusInfo stays null until it is assigned.
        /// </summary>
        public EquityOrderStatusResponse(int requestId) : base(requestId) { }
        public EquityOrderStatusResponse() : base(0) { }
        public EquityOrderStatusResponse(int requestId, EquityOrderStatusInfo statusInfo) : base(requestId)
        {
            StatusInfo = statusInfo;
        }
    }
}
