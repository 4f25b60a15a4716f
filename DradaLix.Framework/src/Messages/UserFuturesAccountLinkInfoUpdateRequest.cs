/*
 * Exported request pairing a User with a list of AccountNames, with an optional request id that
 * defaults to 0.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class UserFuturesAccountLinkInfoUpdateRequest : MessageWithId
    {
        public UserFuturesAccountLinkInfoUpdateRequest() : base(0)
        {
        }

        public UserFuturesAccountLinkInfoUpdateRequest(int requestId) : base(requestId)
        {
        }

        /// <summary>
        /// Neither constructor creates this list, so it stays null until a caller sets it.
        /// </summary>
        public List<string> AccountNames { get; set; }
        public string User { get; set; }
    }
}
