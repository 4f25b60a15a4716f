// Stand-in for the trading server: one user of TradingServer.users.json — password, rights (in
// its UserInfo) and linked accounts.

using System;
using System.Collections.Generic;
using System.Linq;
using DradaLix.Framework.Messages;
using DradaLix.Shared;

namespace TradingServer
{
    internal sealed class UserState
    {
        #region Properties

        public string UserName => Info.UserName;

        public string Password { get; set; }

        /// <summary>The framework's UserInfo of this user, as sent on login and in user lists.</summary>
        public UserInfo Info { get; set; }

        /// <summary>Linked account names of every market.</summary>
        public HashSet<string> Accounts { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public bool IsManager => Info.ManagerType != ManagerType.None;

        #endregion

        #region Methods

        /// <summary>
        /// True when the user's DataAccess list enables the given access name.
        /// </summary>
        public bool HasAccess(string accessName)
        {
            return Info.DataAccess?.Any(access => access.Enabled && string.Equals(access.AccessName, accessName, StringComparison.OrdinalIgnoreCase)) == true;
        }

        #endregion
    }
}
