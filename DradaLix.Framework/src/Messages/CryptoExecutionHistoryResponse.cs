/*
 * Answers an execution history request under a request id, with the collected history and the
 * request type.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoExecutionHistoryResponse : MessageWithId
    {
        /// <summary>
        /// Leaves ExecutionHistory null, while the id constructor creates an empty history that is
        /// ready to fill.
        /// </summary>
        public CryptoExecutionHistoryResponse() : base(0)
        {
        }

        public CryptoExecutionHistoryResponse(int requestId) : base(requestId)
        {
            ExecutionHistory = new CryptoExecutionHistory();
        }

        public CryptoExecutionHistory ExecutionHistory { get; set; }
        public CryptoExecutionHistoryRequestType ExecutionHistoryRequestType { get; set; }
    }
}
