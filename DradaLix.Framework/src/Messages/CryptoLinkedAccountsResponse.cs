/*
 * Reply message that pairs a list of crypto account details with a list of connection statuses.
 * Both lists are stored as passed. The statuses default to null when the caller omits them, so
 * readers must allow for a missing second list.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoLinkedAccountsResponse : MessageWithId
	{
        public List<CryptoAccountInfo> AccountsInfo { get; set; }

        public List<CryptoExecutorAccountConnectionStatus> ConnectionStatuses { get; set; }

        public CryptoLinkedAccountsResponse() : base(0)
		{
		}

        public CryptoLinkedAccountsResponse(
            int requestId, 
            List<CryptoAccountInfo> accountsInfo, 
            List<CryptoExecutorAccountConnectionStatus> connectionStatuses = null) : base(requestId)
		{
			AccountsInfo = accountsInfo;
			ConnectionStatuses = connectionStatuses;
        }
	}
}
