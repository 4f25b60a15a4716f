// Stand-in for the trading server: the shape of TradingServer.users.json, the file the stand-in
// ships with its users, passwords, rights, accounts, routes and symbols.

using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace TradingServer
{
    /// <summary>
    /// The users/accounts file. Markets are named "Equity", "Crypto" and "Futures".
    /// </summary>
    public sealed class ServerFile
    {
        #region Properties

        /// <summary>Known symbols per market with the price their generator starts around.</summary>
        public Dictionary<string, Dictionary<string, decimal>> Symbols { get; set; } = new Dictionary<string, Dictionary<string, decimal>>();

        /// <summary>Supported routes per market.</summary>
        public Dictionary<string, RoutesRecord> Routes { get; set; } = new Dictionary<string, RoutesRecord>();

        /// <summary>Window limits given to every user (UserInfo.WindowAccess).</summary>
        public Dictionary<string, byte> WindowAccess { get; set; } = new Dictionary<string, byte>();

        /// <summary>Data limits given to every user (UserInfo.DataLimitation).</summary>
        public Dictionary<string, uint> DataLimitation { get; set; } = new Dictionary<string, uint>();

        public List<AccountRecord> Accounts { get; set; } = new List<AccountRecord>();

        public List<UserRecord> Users { get; set; } = new List<UserRecord>();

        #endregion

        #region Methods

        public static ServerFile Load(string path)
        {
            return JsonConvert.DeserializeObject<ServerFile>(File.ReadAllText(path));
        }

        #endregion
    }

    public sealed class RoutesRecord
    {
        public List<string> DefaultRoutes { get; set; } = new List<string>();

        public string SmartRouteName { get; set; }
    }

    public sealed class AccountRecord
    {
        public string Market { get; set; }

        public string AccountName { get; set; }

        public int GroupId { get; set; }

        public decimal Balance { get; set; }

        /// <summary>Commission per share (equity) or per unit of notional (crypto, futures).</summary>
        public decimal CommissionRate { get; set; }

        public string RiskInfoName { get; set; }

        public decimal MaxBp { get; set; }

        public decimal MaxLossPerDay { get; set; }

        public List<string> AvailableRoutes { get; set; } = new List<string>();

        public bool IsEnabled { get; set; } = true;
    }

    public sealed class UserRecord
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string AdminType { get; set; } = "None";

        public string ManagerType { get; set; } = "None";

        public bool UserEnabled { get; set; } = true;

        /// <summary>Enabled data accesses: channel names (MarketData, CryptoExecutionData ...) and market groups (EquityMarket ...).</summary>
        public List<string> DataAccess { get; set; } = new List<string>();

        /// <summary>Linked account names, of any market.</summary>
        public List<string> Accounts { get; set; } = new List<string>();
    }
}
