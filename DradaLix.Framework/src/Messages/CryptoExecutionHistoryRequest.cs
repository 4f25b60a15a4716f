/*
 * Asks for the crypto execution history of the listed accounts, under a request id passed to the
 * base type. The parameterless constructor uses id 0.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoExecutionHistoryRequest : MessageWithId
    {
        public CryptoExecutionHistoryRequest() : base(0)
        {
        }

        public CryptoExecutionHistoryRequest(int requestId) : base(requestId)
        {
        }

        /// <summary>
        /// Not initialized, so it stays null unless the sender sets it.
        /// </summary>
        public List<string> AccountNames { get; set; }

        public CryptoExecutionHistoryRequestType CryptoExecutionHistoryRequestType { get; set; }
    }
}
