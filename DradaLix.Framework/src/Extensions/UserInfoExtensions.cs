using System.Collections.Generic;
using System.Linq;
using DradaLix.Framework.Messages;
using DradaLix.Shared.Enums;

namespace DradaLix.Framework.Extensions
{
    /// <summary>
    /// Look-ups in the keyed lists of a UserInfo.
    /// </summary>
    public static class UserInfoExtensions
    {
        /// <summary>
        /// The settings of the channel for the protocol, or null when the user has none.
        /// </summary>
        public static ChannelConnectionSettings GetConnectionForChannel(
            this List<ChannelConnectionSettings> connectionSettings,
            byte channel,
            ConnectionProtocol protocol)
        {
            return connectionSettings.FirstOrDefault(settings => settings.Channel == channel && settings.Protocol == protocol);
        }

        /// <summary>
        /// The host of a "host:port" connection string; null for missing settings.
        /// </summary>
        public static string GetHost(this ChannelConnectionSettings settings)
        {
            var connectionString = settings?.ConnectionString;
            if (connectionString == null)
            {
                return null;
            }

            var colon = connectionString.LastIndexOf(':');
            return colon < 0 ? connectionString : connectionString.Substring(0, colon);
        }

        /// <summary>
        /// The port of a "host:port" connection string; 0 when there is none.
        /// </summary>
        public static int GetPort(this ChannelConnectionSettings settings)
        {
            var connectionString = settings?.ConnectionString;
            var colon = connectionString?.LastIndexOf(':') ?? -1;
            return colon >= 0 && int.TryParse(connectionString.Substring(colon + 1), out var port) ? port : 0;
        }

        public static bool IsAccessEnabled(this List<DataAccess> dataAccess, string accessName)
        {
            return dataAccess.Any(access => access.AccessName == accessName && access.Enabled);
        }

        public static bool IsAccessEnabled(this List<WindowAccess> windowAccess, string name)
        {
            return windowAccess.GetValue(name) != 0;
        }

        /// <summary>
        /// The window limit of the name; 0 when the user has none.
        /// </summary>
        public static byte GetValue(this List<WindowAccess> windowAccess, string name)
        {
            return windowAccess.FirstOrDefault(access => access.Name == name)?.Access ?? 0;
        }

        /// <summary>
        /// The limit of the name; 0 when the user has none.
        /// </summary>
        public static uint GetValue(this List<DataLimitation> dataLimitation, string limitationName)
        {
            return dataLimitation.FirstOrDefault(limitation => limitation.LimitationName == limitationName)?.LimitationValue ?? 0;
        }
    }
}
