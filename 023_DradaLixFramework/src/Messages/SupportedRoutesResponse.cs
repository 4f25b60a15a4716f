namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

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
