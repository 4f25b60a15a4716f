using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The equity routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedRoutesResponse : MessageWithId
    {
        #region Properties

        public RoutesConfiguration RoutesConfiguration { get; set; }

        #endregion
    }
}
