using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesExecutorAccountConnectionStatus : BaseMessage
    {
        /// <summary>
        /// Name of account.
        /// </summary>
        public string AccountName { get; set; }
        
        /// <summary>
        /// When getting state from the service, will provide truth
        /// if any one type of connection is connected.
        /// IsDesktopConnected || IsWebConnected || IsMobileConnected
        /// </summary>
        public bool IsConnected { get { return IsDesktopConnected || IsWebConnected || IsMobileConnected; } set { } }

        /// <summary>
        /// Truth if is desktop connected.
        /// </summary>
        public bool IsDesktopConnected { get; set; }

        /// <summary>
        /// Truth if web is connected.
        /// </summary>
        public bool IsWebConnected { get; set; }

        /// <summary>
        /// Truth if mobile is connected.
        /// </summary>
        public bool IsMobileConnected { get; set; }

        /// <summary>
        /// Factory for a status snapshot; IsConnected follows from the flags passed.
        /// </summary>
        public static FuturesExecutorAccountConnectionStatus CreateState(string accountName, bool isDesktopConnected, bool isWebConnected, bool isMobileConnected)
        {
            return new FuturesExecutorAccountConnectionStatus { AccountName = accountName, IsDesktopConnected = isDesktopConnected, IsWebConnected = isWebConnected, IsMobileConnected = isMobileConnected };
        }

        public override string ToString()
        {
            // Only the combined flag is logged, not which connection type is up.
            return string.Format("FuturesAccount: {0}, Is connected: {1}", AccountName, IsConnected);
        }
    }
}
