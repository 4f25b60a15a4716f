/*
 * Reports whether an account is connected over desktop, web or mobile, built in one call by
 * CreateState from the three flags.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class ExecutorAccountConnectionStatus : BaseMessage
    {
        public string AccountName { get; set; }
        /// <summary>
        /// Derived, not stored: true when any of the three flags is set, so desktop false, web true
        /// and mobile false give true. The empty setter discards assignments, so the value always
        /// follows the flags.
        /// </summary>
        public bool IsConnected { get { return IsDesktopConnected || IsWebConnected || IsMobileConnected; } set { } }

        public bool IsDesktopConnected { get; set; }

        public bool IsWebConnected { get; set; }

        public bool IsMobileConnected { get; set; }

        public static ExecutorAccountConnectionStatus CreateState(string accountName, bool isDesktopConnected, bool isWebConnected, bool isMobileConnected)
        {
            return new ExecutorAccountConnectionStatus
            {
                AccountName = accountName,
                IsDesktopConnected = isDesktopConnected,
                IsWebConnected = isWebConnected,
                IsMobileConnected = isMobileConnected
            };
        }

        public override string ToString()
        {
            return string.Format("Account: {0}, Is connected: {1}", AccountName, IsConnected);
        }
    }
}
