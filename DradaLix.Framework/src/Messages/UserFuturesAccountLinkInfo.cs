/*
 * Links one user to a list of futures account names; the constructor creates an empty list so
 * names can be added and ToString can run without a null check.
 */
using System.Collections.Generic;
using System.Linq;
using DradaLix.Shared.Attributes;
using System.Composition;
using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class UserFuturesAccountLinkInfo : BaseMessage
    {
        public UserFuturesAccountLinkInfo()
        {
            AccountNames = new List<string>();
        }
        
        public string       User         { get; set; }
        public List<string> AccountNames { get; set; }

        public override string ToString()
        {
            // Each account name goes on its own line; if the setter has replaced AccountNames with
            // null, string.Join throws ArgumentNullException.
            return $"User:{User},\r\nFuturesAccounts:{string.Join("\r\n", AccountNames)}\r\n\r\n";
        }
    }
}
