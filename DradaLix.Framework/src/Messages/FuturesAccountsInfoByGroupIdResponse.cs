/*
 * Exported reply for one GroupId, carrying the matching FuturesAccountInfo entries and a list of
 * FuturesExecutorAccountConnectionStatus values.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesAccountsInfoByGroupIdResponse : MessageWithId
    {
        public int GroupId { get; set; }
        public List<FuturesAccountInfo> FuturesAccountsInfo { get; set; }
        public List<FuturesExecutorAccountConnectionStatus> ConnectionStatuses { get; set; }

        public FuturesAccountsInfoByGroupIdResponse() : base(0)
        {
            // Starts the account list empty so callers can add entries or iterate it without a
            // null check.
            FuturesAccountsInfo = new List<FuturesAccountInfo>();
        }
    }
}
