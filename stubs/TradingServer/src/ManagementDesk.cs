// Stand-in for the trading server: the management channel (9) — accounts, users and account links
// from its state; updates, creations, balance reloads, link updates, user updates and password
// changes change that state, answer RequestResult with the request id and push the matching updates.

using System;
using System.Collections.Generic;
using System.Linq;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;

namespace TradingServer
{
    internal sealed class ManagementDesk
    {
        #region Constants

        /// <summary>ManagerRequest.InfoType of the all-users request (any market).</summary>
        public const byte AllUsersInfoType = 1;

        private const byte Channel = TradingServerCore.ManagementChannel;

        #endregion

        #region Fields

        private readonly TradingServerCore _core;

        #endregion

        #region Constructors

        public ManagementDesk(TradingServerCore core)
        {
            _core = core;
        }

        #endregion

        #region Registration

        public void Register(IDictionary<Type, Action<ClientSession, byte, BaseMessage>> handlers)
        {
            foreach (var market in Market.All)
            {
                handlers[market.LinkedRequest] = (client, channel, message) => SendLinkedAccounts(market, client, message);
                handlers[market.InfoRequest] = (client, channel, message) => SendAccountInfo(market, client, message);
                handlers[market.GroupRequest] = (client, channel, message) => SendAccountsOfGroup(market, client, message);
                handlers[market.InfoUpdateRequest] = (client, channel, message) => UpdateAccount(market, client, message);
                handlers[market.CreationRequest] = (client, channel, message) => CreateAccount(market, client, message);
                handlers[market.ReloadRequest] = (client, channel, message) => ReloadBalance(market, client, message);
                handlers[market.LinkUpdateRequest] = (client, channel, message) => UpdateLinks(market, client, message);
            }

            handlers[typeof(ManagerRequest)] = (client, channel, message) => AnswerManagerRequest(client, (ManagerRequest)message);
            handlers[typeof(UserCreationRequest)] = (client, channel, message) => CreateUser(client, (UserCreationRequest)message);
            handlers[typeof(UserInfoUpdateRequest)] = (client, channel, message) => UpdateUser(client, (UserInfoUpdateRequest)message);
            handlers[typeof(PasswordChangeRequest)] = (client, channel, message) => ChangePassword(client, (PasswordChangeRequest)message);
        }

        #endregion

        #region Account requests

        private void SendLinkedAccounts(Market market, ClientSession client, BaseMessage request)
        {
            var accounts = _core.Accounts(market).Where(account => client.User.Accounts.Contains(account.Name)).ToList();
            Reply(client, market.LinkedResponse, request, new Dictionary<string, object>
            {
                { "AccountsInfo", accounts.Select(account => account.Info) },
                { "ConnectionStatuses", accounts.Select(_core.Execution.ConnectionStatus) },
            });
        }

        private void SendAccountInfo(Market market, ClientSession client, BaseMessage request)
        {
            var account = _core.FindAccount(market, Packets.Text(request, "AccountName"));
            if (account == null)
            {
                Result(client, request, false, $"Unknown account {Packets.Text(request, "AccountName")}.");
                return;
            }

            Reply(client, market.InfoResponse, request, new Dictionary<string, object>
            {
                { "AccountInfo", account.Info },
                { "ConnectionStatus", _core.Execution.ConnectionStatus(account) },
            });
        }

        private void SendAccountsOfGroup(Market market, ClientSession client, BaseMessage request)
        {
            var groupId = (int)Packets.Long(request, "GroupId");
            var accounts = _core.Accounts(market).Where(account => (int)Packets.Long(account.Info, "GroupId") == groupId).ToList();
            var infos = accounts.Select(account => account.Info).ToList();
            Reply(client, market.GroupResponse, request, new Dictionary<string, object>
            {
                { "GroupId", groupId },
                { "AccountsInfo", infos }, { "CryptoAccountsInfo", infos }, { "FuturesAccountsInfo", infos },
                { "ConnectionStatuses", accounts.Select(_core.Execution.ConnectionStatus) },
            });
        }

        /// <summary>
        /// Replaces an account's info with the one sent, keeping the statistics the server computes.
        /// </summary>
        private void UpdateAccount(Market market, ClientSession client, BaseMessage request)
        {
            var info = (BaseMessage)Packets.Get(request, "AccountInfo");
            var account = _core.FindAccount(market, Packets.Text(info, "AccountName"));
            if (account == null)
            {
                Result(client, request, false, $"Unknown account {Packets.Text(info, "AccountName")}.");
                return;
            }

            Packets.Fill(info, new Dictionary<string, object> { { "TradingStatistic", Packets.Get(account.Info, "TradingStatistic") } });
            account.Info = info;
            Result(client, request, true, $"Account {account.Name} updated.");
            _core.Emit(account, null, Channel, market.FullUpdate(account.Info));
        }

        /// <summary>
        /// Adds an account (linked to the named user, when there is one) with the balance its
        /// statistics carry.
        /// </summary>
        private void CreateAccount(Market market, ClientSession client, BaseMessage request)
        {
            var info = (BaseMessage)(Packets.Get(request, "AccountInfo") ?? Packets.Get(request, "EquityAccountInfo"));
            var name = Packets.Text(info, "AccountName");
            if (string.IsNullOrWhiteSpace(name) || Market.All.Any(each => _core.FindAccount(each, name) != null))
            {
                Result(client, request, false, string.IsNullOrWhiteSpace(name) ? "The account has no name." : $"Account {name} already exists.");
                return;
            }

            var balance = Packets.Number(Packets.Get(info, "TradingStatistic"), "Balance");
            var commission = Packets.Get(info, "CommissionRate");
            var account = new AccountState(market, info, balance,
                Math.Max(Packets.Number(commission, "Rate"), Packets.Number(commission, "TakerRate")));
            _core.AddAccount(account);
            _core.Execution.SendStatistics(account);
            Result(client, request, true, $"Account {name} created.");
            var user = _core.FindUser(Packets.Text(request, "UserName"));
            if (user != null)
            {
                user.Accounts.Add(name);
                PushLinks(market, user);
            }
        }

        /// <summary>
        /// Puts the account's balance back to where the day started: the day's results and
        /// commissions no longer count against it.
        /// </summary>
        private void ReloadBalance(Market market, ClientSession client, BaseMessage request)
        {
            var account = _core.FindAccount(market, Packets.Text(request, "AccountName"));
            if (account == null)
            {
                Result(client, request, false, $"Unknown account {Packets.Text(request, "AccountName")}.");
                return;
            }

            account.StartBalance -= account.Realized - account.Commissions;
            Result(client, request, true, $"Balance of {account.Name} reloaded.");
            _core.Execution.SendStatistics(account);
        }

        /// <summary>
        /// Sets a user's linked accounts of the market to the ones named.
        /// </summary>
        private void UpdateLinks(Market market, ClientSession client, BaseMessage request)
        {
            var user = _core.FindUser(Packets.Text(request, "User"));
            var names = Packets.Names(request, "AccountNames") ?? new List<string>();
            var unknown = names.FirstOrDefault(name => _core.FindAccount(market, name) == null);
            if (user == null || unknown != null)
            {
                Result(client, request, false, user == null ? $"Unknown user {Packets.Text(request, "User")}." : $"Unknown account {unknown}.");
                return;
            }

            user.Accounts.RemoveWhere(name => _core.FindAccount(market, name) != null);
            user.Accounts.UnionWith(names);
            Result(client, request, true, $"Accounts of {user.UserName} updated.");
            PushLinks(market, user);
        }

        #endregion

        #region User requests

        /// <summary>
        /// InfoType 1 lists every user; the market's names and links types list its account names
        /// and every user's links to its accounts.
        /// </summary>
        private void AnswerManagerRequest(ClientSession client, ManagerRequest request)
        {
            if (request.InfoType == AllUsersInfoType)
            {
                Reply(client, typeof(UsersInfoResponse), request, new Dictionary<string, object> { { "UsersInfo", _core.Users.Select(user => user.Info) } });
                return;
            }

            var market = Market.All.FirstOrDefault(each => each.NamesInfoType == request.InfoType || each.LinksInfoType == request.InfoType);
            if (market == null)
            {
                Result(client, request, false, $"Unknown manager request {request.InfoType}.");
            }
            else if (market.NamesInfoType == request.InfoType)
            {
                Reply(client, market.NamesResponse, request, new Dictionary<string, object> { { "AccountNames", _core.Accounts(market).Select(account => account.Name) } });
            }
            else
            {
                Reply(client, market.LinksResponse, request, new Dictionary<string, object> { { "UserAccountsLinks", _core.Users.Select(user => Links(market, user)) } });
            }
        }

        private void CreateUser(ClientSession client, UserCreationRequest request)
        {
            var name = request.UserInfo?.UserName;
            if (string.IsNullOrWhiteSpace(name) || _core.FindUser(name) != null)
            {
                Result(client, request, false, string.IsNullOrWhiteSpace(name) ? "The user has no name." : $"User {name} already exists.");
                return;
            }

            var user = new UserState { Info = _core.Complete(request.UserInfo, null), Password = string.Empty };
            _core.AddUser(user);
            Result(client, request, true, $"User {name} created.");
            PushUser(user);
        }

        private void UpdateUser(ClientSession client, UserInfoUpdateRequest request)
        {
            var user = _core.FindUser(request.UserInfo?.UserName);
            if (user == null)
            {
                Result(client, request, false, $"Unknown user {request.UserInfo?.UserName}.");
                return;
            }

            user.Info = _core.Complete(request.UserInfo, user.Info);
            Result(client, request, true, $"User {user.UserName} updated.");
            PushUser(user);
        }

        private void ChangePassword(ClientSession client, PasswordChangeRequest request)
        {
            var user = _core.FindUser(request.UserName);
            if (user == null || string.IsNullOrEmpty(request.NewPassword))
            {
                Result(client, request, false, user == null ? $"Unknown user {request.UserName}." : "The new password is empty.");
                return;
            }

            user.Password = request.NewPassword;
            Result(client, request, true, $"Password of {user.UserName} changed.");
        }

        #endregion

        #region Pushes and replies

        private BaseMessage Links(Market market, UserState user)
        {
            return (BaseMessage)Packets.Create(market.LinkInfo, new Dictionary<string, object>
            {
                { "User", user.UserName },
                { "AccountNames", user.Accounts.Where(name => _core.FindAccount(market, name) != null).ToList() },
            });
        }

        /// <summary>
        /// The user's links of the market, to the user's own clients and to every manager.
        /// </summary>
        private void PushLinks(Market market, UserState user)
        {
            var links = Links(market, user);
            foreach (var client in _core.LoggedIn.Where(client => (client.User == user || client.User.IsManager) && client.Channels.Contains(Channel)))
            {
                client.Send(Channel, links);
            }
        }

        /// <summary>
        /// The user's info, to the user's own clients and to every manager.
        /// </summary>
        private void PushUser(UserState user)
        {
            foreach (var client in _core.LoggedIn.Where(client => (client.User == user || client.User.IsManager) && client.Channels.Contains(Channel)))
            {
                client.Send(Channel, user.Info);
            }
        }

        private static void Reply(ClientSession client, Type type, BaseMessage request, Dictionary<string, object> fields)
        {
            fields["RequestId"] = Packets.Get(request, "RequestId");
            client.Send(Channel, (BaseMessage)Packets.Create(type, fields));
        }

        private void Result(ClientSession client, BaseMessage request, bool success, string message)
        {
            _core.SendResult(client, (int)Packets.Long(request, "RequestId"), success, message);
        }

        #endregion
    }
}
