/*
 * Response carrying user-to-account links for a request id. The single-link constructor wraps its
 * argument in a one-element list and delegates to the list constructor, and ToString writes a
 * header followed by each link's text.
 */
using DradaLix.Shared.Attributes;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Text;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class UserFuturesAccountLinksResponse : MessageWithId
	{
		public UserFuturesAccountLinksResponse() : base(0) { }

		public UserFuturesAccountLinksResponse(int requestId, UserFuturesAccountLinkInfo userAccountsLink) : this(requestId, new List<UserFuturesAccountLinkInfo> {userAccountsLink})
		{
		}

		public UserFuturesAccountLinksResponse(int requestId, List<UserFuturesAccountLinkInfo> userAccountsLinks) : base(requestId)
		{
			UserAccountsLinks = userAccountsLinks;
		}

		public List<UserFuturesAccountLinkInfo> UserAccountsLinks { get; set; }

        public override string ToString()
        {
             var sb = new StringBuilder();
             sb.Append($"RequestId: {RequestId}\r\n\r\n Content:\r\n\r\n");
             // Each link's own ToString output is followed by a dashed separator, so two links
             // give two blocks with two separators; a null UserAccountsLinks, as the parameterless
             // constructor leaves it, throws NullReferenceException here.
             foreach (var item in UserAccountsLinks)
             {
                 sb.Append(item);
                 sb.Append("\r\n--------------------\r\n");
             }

        return sb.ToString();
        }
    }
}
