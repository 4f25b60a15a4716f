namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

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
