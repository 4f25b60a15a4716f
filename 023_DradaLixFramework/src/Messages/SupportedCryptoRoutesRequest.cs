namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

    /// <summary>
    /// Asks for the crypto routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedCryptoRoutesRequest : MessageWithId
    {

    }
}
