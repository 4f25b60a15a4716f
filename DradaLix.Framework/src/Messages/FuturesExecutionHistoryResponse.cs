/*
 * Returns a FuturesExecutionHistory for a request id, tagged with the kind of request it answers.
 */
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesExecutionHistoryResponse : MessageWithId
    {
        /// <summary>
        /// Leaves ExecutionHistory null, unlike the id constructor, which creates an empty history
        /// whose lists are all empty.
        /// </summary>
        public FuturesExecutionHistoryResponse()
            : base(0)
        {
        }

        public FuturesExecutionHistoryResponse(int requestId)
            : base(requestId)
        {
            ExecutionHistory = new FuturesExecutionHistory();
        }

        public FuturesExecutionHistory ExecutionHistory { get; set; }

        public FuturesExecutionHistoryRequestType ExecutionHistoryRequestType { get; set; }
    }
}
