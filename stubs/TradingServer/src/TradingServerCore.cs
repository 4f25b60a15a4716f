// Stand-in for the trading server: its state (users, accounts, prices, connected clients), the
// login, the routing of each received message to its desk, and the price ticker.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Enums;

namespace TradingServer
{
    /// <summary>
    /// The server without its network: everything it knows and does. All state is changed under
    /// <see cref="Sync"/>, from the connections' receive loops and from the ticker.
    /// </summary>
    internal sealed class TradingServerCore : IDisposable
    {
        #region Constants

        /// <summary>Every data access name a UserInfo lists (enabled when the user's file entry names it).</summary>
        private static readonly string[] AccessNames =
        {
            "MarketData", "ExecutionData", "HistoricalData", "EquityMarket",
            "CryptoMarketData", "CryptoExecutionData", "CryptoHistoricalData", "CryptoMarket",
            "FuturesMarketData", "FuturesExecutionData", "FuturesHistoricalData", "FuturesMarket",
            "ManagementData", "NyseImbalanceData",
        };

        public const byte ManagementChannel = 9;

        /// <summary>
        /// The server states each channel goes through after a login, ending in the one it stays in:
        /// the states the platform's engines start on (equity market Sync, equity execution LoggedIn,
        /// historical ConnectedAndReceiving, crypto execution Ready, futures execution Active,
        /// management Running/Online/Connected for crypto/futures/equity) and the ones its
        /// availability checks accept.
        /// </summary>
        private static readonly (byte Channel, ServerState[] States)[] StatesAfterLogin =
        {
            (2, new[] { ServerState.Sync, ServerState.Connected }),
            (3, new[] { ServerState.Connected, ServerState.LoggedIn }),
            (4, new[] { ServerState.ConnectedAndReceiving }),
            (6, new[] { ServerState.Connected }),
            (7, new[] { ServerState.ConnectedAndReceiving }),
            (8, new[] { ServerState.Ready, ServerState.Running }),
            (21, new[] { ServerState.Connected }),
            (22, new[] { ServerState.ConnectedAndReceiving }),
            (23, new[] { ServerState.Active, ServerState.Online }),
            (ManagementChannel, new[] { ServerState.Running, ServerState.Online, ServerState.Connected }),
        };

        #endregion

        #region Fields

        private readonly Dictionary<Type, Action<ClientSession, byte, BaseMessage>> _handlers = new Dictionary<Type, Action<ClientSession, byte, BaseMessage>>();
        private readonly Dictionary<string, UserState> _users = new Dictionary<string, UserState>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, AccountState> _accounts = new Dictionary<string, AccountState>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<(string Market, string Symbol), PriceGenerator> _prices = new Dictionary<(string Market, string Symbol), PriceGenerator>();
        private readonly List<ClientSession> _clients = new List<ClientSession>();
        private readonly Timer _ticker;
        private long _lastTicket = 100000;
        private long _lastMatch = 500000;
        private long _lastReject = 900000;

        #endregion

        #region Constructors

        public TradingServerCore(ServerFile file, string host, int port, TimeSpan tickInterval)
        {
            File = file;
            Host = host;
            Port = port;
            Execution = new ExecutionDesk(this);
            MarketData = new MarketDataDesk(this);
            foreach (var record in file.Accounts)
            {
                var market = MarketNamed(record.Market);
                var account = new AccountState(market, CreateAccountInfo(market, record), record.Balance, record.CommissionRate);
                Execution.UpdateStatistics(account);
                _accounts[record.AccountName] = account;
            }

            foreach (var record in file.Users)
            {
                var user = new UserState { Password = record.Password ?? string.Empty, Info = CreateUserInfo(record) };
                user.Accounts.UnionWith(record.Accounts);
                _users[record.UserName] = user;
            }

            Execution.Register(_handlers);
            new EquityDesk(this).Register(_handlers);
            MarketData.Register(_handlers);
            new HistoricalDesk(this).Register(_handlers);
            new ManagementDesk(this).Register(_handlers);
            _ticker = new Timer(_ => TickReported(), null, tickInterval, tickInterval);
        }

        #endregion

        #region Properties

        public object Sync { get; } = new object();

        public ServerFile File { get; }

        public string Host { get; }

        public int Port { get; }

        public ExecutionDesk Execution { get; }

        public MarketDataDesk MarketData { get; }

        public IEnumerable<UserState> Users => _users.Values;

        public IEnumerable<ClientSession> LoggedIn => _clients.Where(client => client.User != null);

        #endregion

        #region Connections and login

        public void Connect(ClientSession client)
        {
            lock (Sync)
            {
                _clients.Add(client);
            }
        }

        public void Disconnect(ClientSession client)
        {
            lock (Sync)
            {
                _clients.Remove(client);
                if (client.User != null)
                {
                    Execution.SendConnectionStatuses(client.User);
                }
            }
        }

        /// <summary>
        /// Checks the name and password. On success the client gets AuthenticationSuccessResponse
        /// with its UserInfo on each channel its data accesses enable, then each channel's server
        /// states; on failure AuthenticationFailedResponse with the reason on the session channel.
        /// </summary>
        public void Login(ClientSession client, string userName, string password)
        {
            lock (Sync)
            {
                _users.TryGetValue(userName ?? string.Empty, out var user);
                var wrongPassword = user == null || user.Password != (password ?? string.Empty);
                if (wrongPassword || !user.Info.UserEnabled)
                {
                    client.Send(DradaLixSession.SessionChannel, new AuthenticationFailedResponse
                    {
                        Message = wrongPassword ? "Invalid user name or password." : $"User {user.UserName} is disabled.",
                        FailedReason = wrongPassword ? "InvalidCredentials" : "UserDisabled",
                    });
                    return;
                }

                client.User = user;
                client.Channels.Clear();
                client.Channels.UnionWith(GrantedChannels(user));
                foreach (var channel in client.Channels)
                {
                    client.Send(channel, new AuthenticationSuccessResponse { UserInfo = user.Info });
                }

                foreach (var (channel, states) in StatesAfterLogin.Where(entry => client.Channels.Contains(entry.Channel)))
                {
                    foreach (var state in states)
                    {
                        client.SendState(channel, state);
                    }
                }

                Execution.SendConnectionStatuses(user);
            }
        }

        /// <summary>
        /// Hands a message from a logged-in client to the desk of its exact type; a message on a
        /// channel the client was not granted, or of a type no desk answers, gets no answer.
        /// </summary>
        public void Receive(ClientSession client, byte channel, BaseMessage message)
        {
            lock (Sync)
            {
                if (client.User == null || !client.Channels.Contains(channel)
                    || !_handlers.TryGetValue(message.GetType(), out var handler))
                {
                    return;
                }

                handler(client, channel, message);
            }
        }

        private IEnumerable<byte> GrantedChannels(UserState user)
        {
            foreach (var market in Market.All.Where(market => user.HasAccess(market.Group)))
            {
                if (user.HasAccess(market.MarketAccess))
                {
                    yield return market.MarketChannel;
                }

                if (user.HasAccess(market.ExecutionAccess))
                {
                    yield return market.ExecutionChannel;
                }

                if (user.HasAccess(market.HistoricalAccess))
                {
                    yield return market.HistoricalChannel;
                }
            }

            if (user.HasAccess("ManagementData"))
            {
                yield return ManagementChannel;
            }
        }

        #endregion

        #region Ticker

        /// <summary>
        /// One tick: every symbol that is subscribed, worked or held moves, its subscribers get the
        /// new data, and its working orders and positions are valued at the new prices.
        /// </summary>
        public void Tick()
        {
            lock (Sync)
            {
                var active = new HashSet<(Market Market, string Symbol)>();
                foreach (var client in _clients)
                {
                    foreach (var key in client.Subscriptions.Keys)
                    {
                        var market = Market.All.FirstOrDefault(each => each.MarketChannel == key.Channel);
                        if (market != null)
                        {
                            active.Add((market, key.Symbol.ToUpperInvariant()));
                        }
                    }
                }

                foreach (var account in _accounts.Values)
                {
                    active.UnionWith(account.Working.Select(order => (account.Market, order.Symbol.ToUpperInvariant())));
                    active.UnionWith(account.Positions.Values.Where(position => position.Shares != 0)
                        .Select(position => (account.Market, position.Symbol.ToUpperInvariant())));
                }

                foreach (var (market, symbol) in active)
                {
                    var prices = Prices(market, symbol);
                    if (prices == null)
                    {
                        continue;
                    }

                    prices.Next();
                    MarketData.Publish(market, symbol, prices);
                    Execution.Reprice(market, symbol);
                }

                MarketData.PublishMarketTime();
            }
        }

        /// <summary>
        /// A tick from the timer: a failure is reported, and the next tick comes as usual.
        /// </summary>
        private void TickReported()
        {
            try
            {
                Tick();
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine($"Trading server stand-in: {exception}");
            }
        }

        #endregion

        #region Shared by the desks

        public static Market MarketNamed(string name)
        {
            return Market.All.First(market => string.Equals(market.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public long NextTicket() => ++_lastTicket;

        public long NextMatch() => ++_lastMatch;

        public long NextReject() => ++_lastReject;

        public UserState FindUser(string userName)
        {
            _users.TryGetValue(userName ?? string.Empty, out var user);
            return user;
        }

        public void AddUser(UserState user)
        {
            _users[user.UserName] = user;
        }

        public AccountState FindAccount(Market market, string accountName)
        {
            return _accounts.TryGetValue(accountName ?? string.Empty, out var account) && account.Market == market ? account : null;
        }

        /// <summary>
        /// The account when it exists in the market and the client's user is linked to it.
        /// </summary>
        public AccountState LinkedAccount(Market market, ClientSession client, string accountName)
        {
            var account = FindAccount(market, accountName);
            return account != null && client.User.Accounts.Contains(account.Name) ? account : null;
        }

        public IEnumerable<AccountState> Accounts(Market market)
        {
            return _accounts.Values.Where(account => account.Market == market);
        }

        public void AddAccount(AccountState account)
        {
            _accounts[account.Name] = account;
        }

        /// <summary>
        /// The price generator of a known symbol of the market, null for an empty or unknown one.
        /// </summary>
        public PriceGenerator Prices(Market market, string symbol)
        {
            if (string.IsNullOrWhiteSpace(symbol) || !File.Symbols.TryGetValue(market.Name, out var symbols))
            {
                return null;
            }

            var key = (market.Name, symbol.Trim().ToUpperInvariant());
            if (!_prices.TryGetValue(key, out var prices))
            {
                var basePrice = symbols.FirstOrDefault(pair => string.Equals(pair.Key, key.Item2, StringComparison.OrdinalIgnoreCase));
                if (basePrice.Key == null)
                {
                    return null;
                }

                prices = new PriceGenerator(key.Item2, basePrice.Value, DateTime.UtcNow);
                _prices[key] = prices;
            }

            return prices;
        }

        /// <summary>
        /// Logged-in clients whose user is linked to the account (and, when asked, every manager).
        /// </summary>
        public IEnumerable<ClientSession> ClientsOf(AccountState account, bool withManagers = false)
        {
            return LoggedIn.Where(client => client.User.Accounts.Contains(account.Name) || withManagers && client.User.IsManager);
        }

        /// <summary>
        /// Sends an account's message to the clients linked to it and to the client it answers; a
        /// message on the market's execution channel also goes into the account's day log.
        /// </summary>
        public void Emit(AccountState account, ClientSession origin, byte channel, BaseMessage message)
        {
            var targets = new List<ClientSession>();
            if (account != null)
            {
                if (channel == account.Market.ExecutionChannel)
                {
                    account.Log.Add(message);
                }

                targets.AddRange(ClientsOf(account, channel == ManagementChannel));
            }

            if (origin != null && !targets.Contains(origin))
            {
                targets.Add(origin);
            }

            foreach (var target in targets.Where(target => target.Channels.Contains(channel)))
            {
                target.Send(channel, message);
            }
        }

        /// <summary>
        /// Answers a management request with RequestResult carrying its id.
        /// </summary>
        public void SendResult(ClientSession client, int requestId, bool success, string message)
        {
            client.Send(ManagementChannel, new RequestResult
            {
                RequestId = requestId,
                RequestResultType = success ? RequestResultType.Success : Failure,
                Message = message,
            });
        }

        /// <summary>The RequestResultType of a refused request: the first member that is not Success.</summary>
        public static RequestResultType Failure =>
            Enum.GetValues(typeof(RequestResultType)).Cast<RequestResultType>().FirstOrDefault(value => value != RequestResultType.Success);

        #endregion

        #region Building account and user info

        public BaseMessage CreateAccountInfo(Market market, AccountRecord record)
        {
            var riskInfo = new Dictionary<string, object>
            {
                { "RiskInfoName", record.RiskInfoName },
                { "MaxBp", record.MaxBp }, { "CryptoMaxBp", record.MaxBp }, { "FuturesMaxBp", record.MaxBp },
                { "MaxLossPerDay", record.MaxLossPerDay }, { "CryptoMaxLossPerDay", record.MaxLossPerDay }, { "FuturesMaxLossPerDay", record.MaxLossPerDay },
                { "BpMultiplier", 1 }, { "CryptoBpMultiplier", 1 }, { "FuturesBpMultiplier", 1 },
                { "AvailableRoutes", record.AvailableRoutes },
            };
            var commission = new Dictionary<string, object>
            {
                { "Rate", record.CommissionRate }, { "TakerRate", record.CommissionRate }, { "MakerRate", record.CommissionRate },
            };
            return (BaseMessage)Packets.Create(market.AccountInfo, new Dictionary<string, object>
            {
                { "AccountName", record.AccountName },
                { "GroupId", record.GroupId },
                { "RiskInfoName", record.RiskInfoName },
                { "IsEnabled", record.IsEnabled },
                { "IsOvernightsEnabled", true },
                { "UseSmartRoute", true },
                { "RiskInfo", Packets.Create(market.RiskInfo, riskInfo) },
                { "CommissionRate", Packets.Create(market.Commission, commission) },
            });
        }

        public UserInfo CreateUserInfo(UserRecord record)
        {
            var channels = new byte[] { 2, 3, 4, 6, 7, 8, ManagementChannel, 21, 22, 23 };
            return new UserInfo
            {
                UserName = record.UserName,
                AdminType = Enum.Parse<AdminType>(record.AdminType),
                ManagerType = Enum.Parse<ManagerType>(record.ManagerType),
                UserEnabled = record.UserEnabled,
                DesktopAccessEnabled = true,
                MobileAccessEnabled = true,
                WebAccessEnabled = true,
                ConnectionSettings = channels.SelectMany(channel => new[]
                {
                    new ChannelConnectionSettings { Channel = channel, ConnectionString = $"{Host}:{Port}", Protocol = ConnectionProtocol.TCP },
                    new ChannelConnectionSettings { Channel = channel, ConnectionString = $"ws://{Host}:{Port}/", Protocol = ConnectionProtocol.WebApi },
                }).ToList(),
                DataAccess = AccessNames.Union(record.DataAccess)
                    .Select(name => new DataAccess { AccessName = name, Enabled = record.DataAccess.Contains(name) }).ToList(),
                DataLimitation = File.DataLimitation
                    .Select(pair => new DataLimitation { LimitationName = pair.Key, LimitationValue = pair.Value }).ToList(),
                WindowAccess = File.WindowAccess.Select(pair => new WindowAccess { Name = pair.Key, Access = pair.Value }).ToList(),
            };
        }

        /// <summary>
        /// Fills the lists an admin's UserInfo leaves out from the user's previous info, or for a new
        /// user from the defaults (this server's connection settings, no data access).
        /// </summary>
        public UserInfo Complete(UserInfo info, UserInfo previous)
        {
            var defaults = previous ?? CreateUserInfo(new UserRecord { UserName = info.UserName });
            info.ConnectionSettings ??= defaults.ConnectionSettings;
            info.DataAccess ??= defaults.DataAccess;
            info.DataLimitation ??= defaults.DataLimitation;
            info.WindowAccess ??= defaults.WindowAccess;
            return info;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            _ticker.Dispose();
        }

        #endregion
    }
}
