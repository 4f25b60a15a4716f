/*
 * Request message that names an account whose balance should be reloaded. The parameterless
 * constructor chains to the id constructor with 0.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages.RequestsAndResults
{
    [Export, DradaLixPacket]
    public class EquityAccountReloadBalanceRequest : MessageWithId
    {
        public EquityAccountReloadBalanceRequest() : this(0) { }

        public EquityAccountReloadBalanceRequest(int requestId) : base(requestId) { }

        public string AccountName { get; set; }
    }
}
