/*
 * Request message that names one crypto account whose balance should be reloaded.
 * SendRequestReloadAccountBalance sends it, and its request id defaults to 0.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages.RequestsAndResults
{
    [DradaLixPacket, Export]
    public class CryptoAccountReloadBalanceRequest : MessageWithId
    {
        public string AccountName { get; set; }

        public CryptoAccountReloadBalanceRequest() : this(0)
        {
        }

        public CryptoAccountReloadBalanceRequest(int requestId) : base(requestId)
        {
        }
    }
}
