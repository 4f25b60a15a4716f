/*
 * Exported request holding a GroupId; its single constructor always passes 0 as the request id to
 * MessageWithId.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesAccountsInfoByGroupIdRequest : MessageWithId
    {
        public FuturesAccountsInfoByGroupIdRequest() : base(0)
        {
        }
        public int GroupId { get; set; }
    }
}
