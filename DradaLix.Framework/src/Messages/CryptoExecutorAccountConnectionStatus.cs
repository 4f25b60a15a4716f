/*
 * Reports whether a crypto account is connected through desktop, web or mobile clients.
 * IsConnected is computed from those three flags, and CreateState builds a status from all of them
 * in one call.
 */
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoExecutorAccountConnectionStatus : BaseMessage
    {
        public string AccountName { get; set; }

        /// <summary>
        /// True when either Desktop, Web or Mobile.
        /// </summary>
        public bool IsConnected
        {
            // True if at least one client kind is connected. For example, desktop false, web true
            // and mobile false gives true.
            get => IsDesktopConnected || IsWebConnected || IsMobileConnected;
            // Assigning IsConnected has no effect. Its value always follows the three flags.
            set { }
        }

        public bool IsDesktopConnected { get; set; }
        public bool IsWebConnected { get; set; }
        public bool IsMobileConnected { get; set; }

        public static CryptoExecutorAccountConnectionStatus CreateState(string accountName, bool isDesktopConnected,
            bool isWebConnected, bool isMobileConnected) =>
            new CryptoExecutorAccountConnectionStatus
            {
                AccountName = accountName,
                IsDesktopConnected = isDesktopConnected,
                IsWebConnected = isWebConnected,
                IsMobileConnected = isMobileConnected
            };

        public override string ToString()
        {
            return $"CryptoAccount: {AccountName}, Is connected: {IsConnected}";
        }

    }

}
