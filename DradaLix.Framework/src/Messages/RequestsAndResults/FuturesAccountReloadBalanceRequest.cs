/*
 * Request to reload the balance of the named account; the parameterless constructor chains to the
 * id constructor with request id 0.
 */
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages.RequestsAndResults
{
    [Export]
    [DradaLixPacket]
    public class FuturesAccountReloadBalanceRequest : MessageWithId
    {
        public FuturesAccountReloadBalanceRequest() :this(0) { }

        public FuturesAccountReloadBalanceRequest(int requestId) : base(requestId)
        {

        }

        public string AccountName { get; set; }
    }
}
