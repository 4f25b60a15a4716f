using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The futures routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedFuturesRoutesResponse : MessageWithId
    {
        #region Properties

        public RoutesConfiguration RoutesConfiguration { get; set; }

        #endregion
    }
}
