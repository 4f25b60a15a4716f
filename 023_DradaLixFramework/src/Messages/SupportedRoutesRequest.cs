namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

    /// <summary>
    /// Asks for the equity routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedRoutesRequest : MessageWithId
    {

    }
}
