/*
 * Message linking one user to the names of their equity accounts.
 */
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using DradaLix.Shared.Attributes;
using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class UserEquityAccountLinkInfo : BaseMessage
    {
        /// <summary>
        /// AccountNames starts as an empty list so callers can add to it directly, though the
        /// setter can still replace it with null.
        /// </summary>
        public UserEquityAccountLinkInfo()
        {
            AccountNames = new List<string>();
        }

        public string User { get; set; }
        public List<string> AccountNames { get; set; }

        /// <summary>
        /// Puts each account name on its own line, separated by CRLF, and ends with a blank line.
        /// An empty list gives "Accounts:" followed directly by that blank line.
        /// </summary>
        public override string ToString()
        {
            return "User:" + User + "," + "\r\n" + "Accounts:" + string.Join("\r\n", AccountNames) + "\r\n\r\n";
        }
    }
}
