/*
 * Carries a new open value for one named crypto account together with the reason that value
 * changed, as an exported packet type.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public class AccountCryptoOpenUpdate : ClientData
    {
        public string AccountName { get; set; }
        public decimal Open { get; set; }
        public CryptoOpenUpdateReason OpenUpdateReason { get; set; }
    }
}
