/*
 * Reply message that carries links between users and crypto accounts. A single link is wrapped in
 * a one-element list before it reaches the list constructor, and ToString writes out every link in
 * turn.
 */
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Text;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class UserCryptoAccountLinksResponse : MessageWithId
    {
        public List<UserCryptoAccountLinkInfo> UserAccountsLinks { get; set; }

        public UserCryptoAccountLinksResponse() : base(0)
        {
        }

        public UserCryptoAccountLinksResponse(int requestId,
            UserCryptoAccountLinkInfo userAccountsLink) : this(requestId,new List<UserCryptoAccountLinkInfo> { userAccountsLink })
        {
        }

        public UserCryptoAccountLinksResponse(int requestId,
            List<UserCryptoAccountLinkInfo> userAccountsLinks) : base(requestId)
        {
            UserAccountsLinks = userAccountsLinks;
        }

        public override string ToString()
		{
            var sb = new StringBuilder();

            // The header uses CRLF line breaks with blank lines between parts. A reply with id 7
            // starts with "RequestId: 7", then an empty line, then a " Content:" heading.
            sb.Append($"RequestId: {RequestId}\r\n\r\n Content:\r\n\r\n");

            // Each link is appended through its own ToString and followed by a dashed separator
            // line, so the output ends with a separator whenever the list has at least one link.
            foreach (var userAccountsLinkse in UserAccountsLinks)
            {
                sb.Append(userAccountsLinkse);
                sb.Append("\r\n--------------------\r\n");
            }

            return sb.ToString();
        }
    }
}
