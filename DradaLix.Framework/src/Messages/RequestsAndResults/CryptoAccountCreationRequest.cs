/*
 * Request message to create a crypto account for a user. It carries the user name and the account
 * details. The parameterless constructor chains to the id constructor with 0.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages.RequestsAndResults
{
    [DradaLixPacket, Export]
    public sealed class CryptoAccountCreationRequest : MessageWithId
    {
        public string UserName { get; set; }

        public CryptoAccountInfo AccountInfo { get; set; }

        public CryptoAccountCreationRequest() : this(0)
        {
        }

        public CryptoAccountCreationRequest(int requestId) : base(requestId)
        {
        }
    }
}
