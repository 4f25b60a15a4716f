/*
 * Reply message that carries one crypto account's details and its executor connection status,
 * matched to a request by its id. The parameterless constructor sets id 0 and leaves both
 * properties unset.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
	[DradaLixPacket, Export]
	public sealed class CryptoAccountInfoResponse : MessageWithId
    {
        public CryptoAccountInfo AccountInfo { get; set; }

        public CryptoExecutorAccountConnectionStatus ConnectionStatus { get; set; }

		public CryptoAccountInfoResponse() : base(0)
		{
		}

		public CryptoAccountInfoResponse(int requestId, 
            CryptoAccountInfo accountInfo, 
            CryptoExecutorAccountConnectionStatus connectionStatus) : base(requestId)
		{
			AccountInfo = accountInfo;
			ConnectionStatus = connectionStatus;
		}
	}
}
