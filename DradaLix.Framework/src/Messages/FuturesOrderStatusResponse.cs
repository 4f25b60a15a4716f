/*
 * Response carrying an order's status info for a request id; StatusInfo stays null unless the
 * three-argument constructor or its setter supplies it, and the parameterless constructor uses id
 * 0.
 */
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesOrderStatusResponse : MessageWithId
	{
		public FuturesOrderStatusResponse(int requestId) : base(requestId) { }

		public FuturesOrderStatusResponse() : base(0) { }

		public FuturesOrderStatusResponse(int requestId, FuturesOrderStatusInfo statusInfo) : base(requestId)
		{
			StatusInfo = statusInfo;
		}

		public FuturesOrderStatusInfo StatusInfo { get; set; }
	}
}
