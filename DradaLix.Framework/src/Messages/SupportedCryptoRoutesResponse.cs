using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The crypto routes the server supports.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SupportedCryptoRoutesResponse : MessageWithId
    {
        #region Properties

        public RoutesConfiguration RoutesConfiguration { get; set; }

        #endregion
    }
}
