/*
 * Request message that names one crypto account by AccountName. The parameterless constructor uses
 * request id 0.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
	[DradaLixPacket, Export]
	public class CryptoAccountInfoRequest : MessageWithId
	{
		public string AccountName { get;  set; }

		public CryptoAccountInfoRequest() : base(0)
		{
		}

		public CryptoAccountInfoRequest(int requestId) : base(requestId)
		{
		}
	}
}
