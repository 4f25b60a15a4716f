/*
 * Response listing account names for a request id; the list reference is stored as passed, so null
 * or a caller's own list reaches AccountNames unchanged.
 */
using DradaLix.Shared.Attributes;
using System.Collections.Generic;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesAccountsNamesResponse : MessageWithId
	{
		public FuturesAccountsNamesResponse() : base(0) { }

		public FuturesAccountsNamesResponse(int requestId, List<string> accountNames) : base(requestId)
		{
			RequestId = requestId;
			AccountNames = accountNames;
		}

		public List<string> AccountNames { get; set; }
	}
}
