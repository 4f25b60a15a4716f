/*
 * Reply message that lists account information and, optionally, connection statuses under the id
 * of the request it answers.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class LinkedEquityAccountsResponse : MessageWithId
    {
        public List<EquityAccountInfo> AccountsInfo { get; set; }
        public List<ExecutorAccountConnectionStatus> ConnectionStatuses { get; set; }

        public LinkedEquityAccountsResponse() : base(0) { }

        /// <summary>
        /// connectionStatuses defaults to null, so a reply can carry account information alone.
        /// Both lists are stored as given, and nothing here keeps their lengths or order in step.
        /// </summary>
        public LinkedEquityAccountsResponse(
            int requestId, List<EquityAccountInfo> accountsInfo,
            List<ExecutorAccountConnectionStatus> connectionStatuses = null) : base(requestId)
        {
            AccountsInfo = accountsInfo;
            ConnectionStatuses = connectionStatuses;
        }
    }
}
