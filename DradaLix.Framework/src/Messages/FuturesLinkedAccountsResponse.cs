/*
 * Response holding account infos and their connection statuses for a request id.
 * connectionStatuses is optional and defaults to null, so a caller that omits it leaves
 * ConnectionStatuses null; the two lists are stored as separate references with no check that
 * their lengths match.
 */
using DradaLix.Shared.Attributes;
using System.Collections.Generic;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesLinkedAccountsResponse : MessageWithId
	{
		public FuturesLinkedAccountsResponse() : base(0) { }

		public FuturesLinkedAccountsResponse(int requestId, List<FuturesAccountInfo> accountsInfo, List<FuturesExecutorAccountConnectionStatus> connectionStatuses = null)
         : base(requestId)
		{
			AccountsInfo = accountsInfo;
			ConnectionStatuses = connectionStatuses;
		}

		public List<FuturesAccountInfo> AccountsInfo                     { get; set; }
        public List<FuturesExecutorAccountConnectionStatus> ConnectionStatuses    { get; set; }
	}
}
