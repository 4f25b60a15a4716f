/*
 * Request message that names one account whose information is wanted. RequestId is held by
 * MessageWithId and is 0 when the parameterless constructor is used.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public class EquityAccountInfoRequest : MessageWithId
    {
        public EquityAccountInfoRequest() : base(0) { }
        public EquityAccountInfoRequest(int requestId) : base(requestId) { }
        public string AccountName { get; set; }
    }
}
