/*
 * Reply message that pairs an account's information with its executor connection status, under the
 * request id it answers.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class EquityAccountInfoResponse : MessageWithId
    {
        public EquityAccountInfo AccountInfo { get; set; }

        public ExecutorAccountConnectionStatus ConnectionStatus { get; set; }

        /// <summary>
        /// The parameterless constructor leaves both properties unset and the id at 0, so they must
        /// be assigned afterwards.
        /// </summary>
        public EquityAccountInfoResponse() : base(0) {}
        public EquityAccountInfoResponse(int requestId, EquityAccountInfo accountInfo, ExecutorAccountConnectionStatus connectionStatus) : base(requestId)
        {
            AccountInfo = accountInfo;
            ConnectionStatus = connectionStatus;
        }
    }
}
