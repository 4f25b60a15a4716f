using DradaLix.Shared.Enums;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Where a channel connects: "host:port", or a URL for the web protocols.
    /// </summary>
    public sealed class ChannelConnectionSettings
    {
        #region Properties

        public byte Channel { get; set; }

        public string ConnectionString { get; set; }

        public ConnectionProtocol Protocol { get; set; }

        #endregion
    }
}
