using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Asks for the futures routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedFuturesRoutesRequest : MessageWithId
    {

    }
}
