/*
 * Response pairing one account's info with its connection status for a request id; the
 * parameterless constructor uses id 0 and leaves both properties at their defaults.
 */
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesAccountInfoResponse : MessageWithId
	{
		public FuturesAccountInfo               AccountInfo      { get; set; }
		public FuturesExecutorAccountConnectionStatus ConnectionStatus { get; set; }

		public FuturesAccountInfoResponse() : base(0) { }

		public FuturesAccountInfoResponse(int requestId, FuturesAccountInfo accountInfo, FuturesExecutorAccountConnectionStatus connectionStatus) : base(requestId)
		{
			AccountInfo      = accountInfo;
			ConnectionStatus = connectionStatus;
		}
	}
}
