/*
 * Request to create a futures account for a named user with the given account info; the
 * parameterless constructor chains to the id constructor with 0.
 */
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages.RequestsAndResults
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesAccountCreationRequest : MessageWithId
    {
        public FuturesAccountCreationRequest() :this(0) { }

        public FuturesAccountCreationRequest(int requestId) : base(requestId)
        {

        }

        public string UserName { get; set; }
        public FuturesAccountInfo AccountInfo { get; set; }
    }
}
