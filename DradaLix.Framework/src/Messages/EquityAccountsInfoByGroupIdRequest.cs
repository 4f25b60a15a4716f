/*
 * Request and response pair for fetching the equity accounts of one group id. Both constructors
 * pass request id 0 to MessageWithId.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class EquityAccountsInfoByGroupIdRequest : MessageWithId
    {
        public EquityAccountsInfoByGroupIdRequest()
            : base(0)
        { }

        public int GroupId { get; set; }
    }

    [Export]
    [DradaLixPacket]
    public class EquityAccountsInfoByGroupIdResponse : MessageWithId
    {
        public int GroupId { get; set; }

        public List<EquityAccountInfo> AccountsInfo { get; set; }

        public List<ExecutorAccountConnectionStatus> ConnectionStatuses { get; set; }

        /// <summary>
        /// Only AccountsInfo starts as an empty list. ConnectionStatuses stays null until it is
        /// set, so it can be null when read.
        /// </summary>
        public EquityAccountsInfoByGroupIdResponse() : base(0)
        {
            AccountsInfo = new List<EquityAccountInfo>();
        }
    }
}
