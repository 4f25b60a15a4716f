namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

    /// <summary>
    /// Asks for the futures routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedFuturesRoutesRequest : MessageWithId
    {

    }
}
