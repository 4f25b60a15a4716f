/*
 * Links a user name to the names of the crypto accounts it holds.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class UserCryptoAccountLinkInfo : BaseMessage
    {
        public UserCryptoAccountLinkInfo()
        {
            // Starts empty so that string.Join in ToString gets a list, unless the property is
            // later replaced with null.
            AccountNames = new List<string>();
        }

        public string User { get; set; }
        public List<string> AccountNames { get; set; }

        public override string ToString()
        {
            // Puts each account name on its own line, followed by a blank line. With no accounts,
            // the list part is empty.
            return $"User:{User},\r\nCryptoAccounts:{string.Join("\r\n", AccountNames)}\r\n\r\n";
        }
    }
}
