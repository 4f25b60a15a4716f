/*
 * Reply message that carries user-to-account link entries under a request id. Either one link or a
 * list can be passed to the constructors, and ToString renders them as a multi-line text dump.
 */
using System.Collections.Generic;
using System.Composition;
using System.Text;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class UserEquityAccountLinksResponse : MessageWithId
    {
        public UserEquityAccountLinksResponse() : base(0){}
        /// <summary>
        /// The single-link constructor wraps the link in a new one-element list and chains to the
        /// list constructor. On this path UserAccountsLinks is never null, even when the link
        /// itself is null.
        /// </summary>
        public UserEquityAccountLinksResponse(
            int requestId,
            UserEquityAccountLinkInfo userEquityAccountsLink) : this(requestId, new List<UserEquityAccountLinkInfo>{userEquityAccountsLink})
        {
        }

        public UserEquityAccountLinksResponse(int requestId, List<UserEquityAccountLinkInfo> userAccountsLinks) : base(requestId)
        {
            UserAccountsLinks = userAccountsLinks;
        }

        public List<UserEquityAccountLinkInfo> UserAccountsLinks { get; set; }

        /// <summary>
        /// Builds a header with RequestId, then appends each link followed by a dashed separator
        /// line. For example, two links give header, link, separator, link, separator, and an empty
        /// list gives only the header.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append($"RequestId: {RequestId}\r\n\r\n Content:\r\n\r\n");

            // A null UserAccountsLinks, as left by the parameterless constructor, makes this
            // foreach throw NullReferenceException.
            foreach (var userEquityAccountsLink in UserAccountsLinks)
            {
                // Append(object) writes the link's own ToString text.
                sb.Append(userEquityAccountsLink);

                sb.Append("\r\n--------------------\r\n");
            }
            return sb.ToString();
        }
    }
}
