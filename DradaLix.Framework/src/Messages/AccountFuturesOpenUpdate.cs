/*
 * Carries a new Open value for a named account, together with the CryptoOpenUpdateReason that
 * caused the change.
 */
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class AccountFuturesOpenUpdate : ClientData
    {
        public string AccountName { get; set; }
        public decimal Open { get; set; }
        public CryptoOpenUpdateReason OpenUpdateReason { get; set; }
    }
}
