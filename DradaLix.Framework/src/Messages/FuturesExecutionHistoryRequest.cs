/*
 * Asks for execution history for the listed account names, with the request kind given by
 * FuturesExecutionHistoryRequestType and a request id carried by MessageWithId.
 */
using System.Collections.Generic;
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesExecutionHistoryRequest : MessageWithId
    {
        public List<string> AccountNames { get; set; }

        public FuturesExecutionHistoryRequestType FuturesExecutionHistoryRequestType { get; set; }

        /// <summary>
        /// The parameterless form uses request id 0.
        /// </summary>
        public FuturesExecutionHistoryRequest() : this(0)
        {
        }

        public FuturesExecutionHistoryRequest(int requestId) : base(requestId)
        {
        }
    }
}
