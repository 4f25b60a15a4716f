using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Asks for the crypto routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedCryptoRoutesRequest : MessageWithId
    {

    }
}
