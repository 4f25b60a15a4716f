// Stand-in for the trading server: the execution channels (3 equity, 8 crypto, 23 futures) —
// orders, cancels, fills, positions, open updates and account statistics computed from the fills,
// execution history, order status and supported routes.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;

namespace TradingServer
{
    internal sealed class ExecutionDesk
    {
        #region Fields

        private readonly TradingServerCore _core;

        #endregion

        #region Constructors

        public ExecutionDesk(TradingServerCore core)
        {
            _core = core;
        }

        #endregion

        #region Registration

        public void Register(IDictionary<Type, Action<ClientSession, byte, BaseMessage>> handlers)
        {
            foreach (var market in Market.All)
            {
                handlers[market.NewOrder] = (client, channel, message) => PlaceOrder(market, client, message);
                handlers[market.CancelOrder] = (client, channel, message) => CancelOrder(market, client, message);
                handlers[market.HistoryRequest] = (client, channel, message) => SendHistory(market, client, message);
                handlers[market.StatusRequest] = (client, channel, message) => SendOrderStatus(market, client, message);
                handlers[market.RoutesRequest] = (client, channel, message) => SendRoutes(market, client, message);
            }
        }

        #endregion

        #region Orders

        /// <summary>
        /// A new order: Sending, then a Reject with its reason or Pending; a market order (or a limit
        /// order its price already reaches) fills at once.
        /// </summary>
        private void PlaceOrder(Market market, ClientSession client, BaseMessage message)
        {
            var accountName = Packets.Text(message, "AccountName");
            var account = _core.LinkedAccount(market, client, accountName);
            account?.Log.Add(message);
            var order = new OrderState
            {
                Account = account,
                UserName = Packets.Text(message, "UserName") ?? client.User.UserName,
                ClientOrderId = Packets.Text(message, "ClientOrderId"),
                TicketNo = _core.NextTicket(),
                TransactionNo = Guid.NewGuid(),
                Symbol = Packets.Text(message, "Symbol")?.Trim() ?? string.Empty,
                Side = Packets.Text(message, "Side"),
                OrderType = Packets.Text(message, "OrderType"),
                TimeInForce = Packets.Text(message, "TimeInForce"),
                Price = Packets.Number(message, "Price"),
                StopPrice = Packets.Number(message, "StopPrice"),
                EntryShares = Packets.Number(message, "Shares"),
                Route = Packets.Text(message, "Route") ?? Packets.Text(message, "Exchange"),
                Method = Packets.Text(message, "Method"),
                IsHidden = Equals(Packets.Get(message, "IsHidden"), true),
            };
            order.Sending = Send(market, order, client, market.Sending, Fields(order, accountName));

            var reason = account == null ? $"Unknown account {accountName}."
                : order.EntryShares <= 0 ? "No shares."
                : order.IsLimit && order.Price <= 0 ? "Limit order without a price."
                : _core.Prices(market, order.Symbol) == null ? $"Unknown symbol {order.Symbol}."
                : null;
            if (reason != null)
            {
                Send(market, order, client, market.Reject, Fields(order, accountName, new Dictionary<string, object>
                {
                    { "RejectNo", _core.NextReject() }, { "RejectShares", order.EntryShares }, { "RejectReason", reason },
                }));
                return;
            }

            order.IsWorking = true;
            order.IsAccepted = true;
            account.Orders.Add(order);
            account.EnteredShares += order.EntryShares;
            Send(market, order, client, market.Pending, Fields(order, accountName, new Dictionary<string, object> { { "PendShares", order.RemainShares } }));
            TryFill(order);
            SendStatistics(account);
        }

        /// <summary>
        /// A cancel: Cancelling, then for a working order a Pending with no shares left and Canceled,
        /// or CancelReject for one that is unknown or no longer working.
        /// </summary>
        private void CancelOrder(Market market, ClientSession client, BaseMessage message)
        {
            var accountName = Packets.Text(message, "AccountName");
            var account = _core.LinkedAccount(market, client, accountName);
            account?.Log.Add(message);
            var ticketNo = Packets.Long(message, "TicketNo");
            var originalId = Packets.Text(message, "OriginalClientOrderId");
            var order = account?.Orders.FirstOrDefault(each => ticketNo != 0 ? each.TicketNo == ticketNo : each.ClientOrderId == originalId);
            var cancelTicketNo = Packets.Long(message, "CancelTicketNo");
            var cancel = new Dictionary<string, object>
            {
                { "TicketNo", order?.TicketNo ?? ticketNo },
                { "CancelTicketNo", cancelTicketNo != 0 ? cancelTicketNo : _core.NextTicket() },
                { "TransactionNo", order?.TransactionNo ?? Guid.NewGuid() },
                { "ClientOrderId", Packets.Text(message, "ClientOrderId") },
                { "OriginalClientOrderId", originalId ?? order?.ClientOrderId },
                { "UserName", Packets.Text(message, "UserName") ?? client.User.UserName },
            };
            Emit(market, account, client, market.Cancelling, Stamp(accountName, cancel));
            if (order == null || !order.IsWorking)
            {
                var fields = order == null ? Stamp(accountName, new Dictionary<string, object> { { "Symbol", Packets.Text(message, "Symbol") } }) : Fields(order, accountName);
                Emit(market, account, client, market.CancelReject, Merge(fields, cancel, new Dictionary<string, object>
                {
                    { "RejectReason", order == null ? "Unknown order." : "The order is no longer working." },
                }));
                return;
            }

            var canceledShares = order.RemainShares;
            order.CanceledShares += canceledShares;
            order.IsWorking = false;
            Emit(market, account, client, market.Pending, Fields(order, accountName, new Dictionary<string, object> { { "PendShares", 0 } }));
            order.Last = Emit(market, account, client, market.Canceled, Merge(Fields(order, accountName), cancel, new Dictionary<string, object>
            {
                { "CanceledShares", canceledShares }, { "RemainShares", canceledShares }, { "CancelReason", "Canceled by user." },
            }));
            SendStatistics(account);
        }

        /// <summary>
        /// Fills the order's remaining shares when the symbol's price allows it now: a Pending with the
        /// shares still open after the fill (none), which takes it off the pending lists, then the Trade.
        /// </summary>
        public void TryFill(OrderState order)
        {
            var prices = _core.Prices(order.Account.Market, order.Symbol);
            var price = order.IsWorking ? order.FillPrice(prices) : null;
            if (price == null)
            {
                return;
            }

            var account = order.Account;
            var market = account.Market;
            var shares = order.RemainShares;
            if (!account.Positions.TryGetValue(order.Symbol.ToUpperInvariant(), out var position))
            {
                position = new PositionState { Symbol = order.Symbol, Route = order.Route };
                account.Positions[order.Symbol.ToUpperInvariant()] = position;
            }

            var commission = Math.Round(market == Market.Equity ? shares * account.CommissionRate : shares * price.Value * account.CommissionRate, 4);
            var realized = position.Apply(order.IsBuy, shares, price.Value);
            position.Commission += commission;
            account.Realized += realized;
            account.Commissions += commission;
            account.ExecutedShares += shares;
            account.ExecutedTickets++;
            order.FilledShares += shares;
            order.IsWorking = order.RemainShares > 0;
            Emit(market, account, null, market.Pending, Fields(order, account.Name, new Dictionary<string, object> { { "PendShares", order.RemainShares } }));
            order.Last = Emit(market, account, null, market.Trade, Fields(order, account.Name, new Dictionary<string, object>
            {
                { "MatchNo", _core.NextMatch() }, { "EntryPrice", order.Price }, { "ExecPrice", price.Value },
                { "ExecShares", shares }, { "RemainShares", order.RemainShares }, { "Pnl", realized },
                { "Commission", commission }, { "LiqFlag", order.IsLimit ? "A" : "R" },
            }));
            SendPosition(account, position);
        }

        /// <summary>
        /// After a symbol's price moved: its working orders that can fill now fill, and the
        /// accounts holding it get their open results at the new prices.
        /// </summary>
        public void Reprice(Market market, string symbol)
        {
            foreach (var account in _core.Accounts(market))
            {
                var filled = false;
                foreach (var order in account.Working.Where(order => string.Equals(order.Symbol, symbol, StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    TryFill(order);
                    filled |= !order.IsWorking;
                }

                if (account.Positions.TryGetValue(symbol, out var position) && position.Shares != 0)
                {
                    SendOpenUpdates(account, position, _core.Prices(market, symbol));
                }

                if (filled)
                {
                    SendStatistics(account);
                }
            }
        }

        #endregion

        #region Positions and statistics

        /// <summary>
        /// The position and its open results at the symbol's current prices.
        /// </summary>
        public void SendPosition(AccountState account, PositionState position)
        {
            var prices = _core.Prices(account.Market, position.Symbol);
            Emit(account.Market, account, null, account.Market.Position, PositionFields(account, position, prices));
            SendOpenUpdates(account, position, prices);
        }

        private Dictionary<string, object> PositionFields(AccountState account, PositionState position, PriceGenerator prices)
        {
            return Stamp(account.Name, new Dictionary<string, object>
            {
                { "Symbol", position.Symbol },
                { "Exchange", position.Route },
                { "Side", position.Shares >= 0 ? "Buy" : account.Market.ShortSide },
                { "Shares", Math.Abs(position.Shares) },
                { "Price", position.AveragePrice },
                { "Open", position.Unrealized(prices, true) },
                { "OpenPrint", position.Unrealized(prices, false) },
                { "Commission", position.Commission },
                { "LastQuotePrice", position.Shares >= 0 ? prices.Bid : prices.Ask },
                { "LastPrintPrice", prices.Last },
                { "Close", position.Realized },
            });
        }

        /// <summary>
        /// The position's (while it holds shares) and the account's open results, once at the quote
        /// and once at the last print, each with the market's reason for it.
        /// </summary>
        private void SendOpenUpdates(AccountState account, PositionState position, PriceGenerator prices)
        {
            var market = account.Market;
            foreach (var quote in new[] { true, false })
            {
                if (position.Shares != 0)
                {
                    Emit(market, account, null, market.PositionOpenUpdate, Stamp(account.Name, new Dictionary<string, object>
                    {
                        { "Symbol", position.Symbol },
                        { "Exchange", position.Route },
                        { "Open", position.Unrealized(prices, quote) },
                        { "LastPrice", quote ? (position.Shares > 0 ? prices.Bid : prices.Ask) : prices.Last },
                        { "OpenUpdateReason", quote ? market.QuoteReason : market.PrintReason },
                    }));
                }

                Emit(market, account, null, market.AccountOpenUpdate, new Dictionary<string, object>
                {
                    { "AccountName", account.Name },
                    { "Open", account.Positions.Values.Sum(each => each.Unrealized(_core.Prices(market, each.Symbol), quote)) },
                    { "OpenUpdateReason", quote ? market.QuoteReason : market.PrintReason },
                });
            }
        }

        /// <summary>
        /// Recomputes the account's statistics into its account info and pushes the update on the
        /// management channel.
        /// </summary>
        public void SendStatistics(AccountState account)
        {
            UpdateStatistics(account);
            _core.Emit(account, null, TradingServerCore.ManagementChannel, account.Market.StatisticUpdate(account.Info));
        }

        /// <summary>
        /// Recomputes the account's statistics into its account info.
        /// </summary>
        public void UpdateStatistics(AccountState account)
        {
            var statistic = Packets.Create(account.Market.TradingStatistic, account.Statistics(symbol => _core.Prices(account.Market, symbol)));
            Packets.Fill(account.Info, new Dictionary<string, object> { { "TradingStatistic", statistic } });
        }

        /// <summary>
        /// Tells the clients of the user's accounts whether each account has a client connected.
        /// </summary>
        public void SendConnectionStatuses(UserState user)
        {
            foreach (var market in Market.All)
            {
                foreach (var account in user.Accounts.Select(name => _core.FindAccount(market, name)).Where(account => account != null))
                {
                    var status = ConnectionStatus(account);
                    foreach (var client in _core.ClientsOf(account).Where(client => client.Channels.Contains(market.ExecutionChannel)))
                    {
                        client.Send(market.ExecutionChannel, status);
                    }
                }
            }
        }

        public BaseMessage ConnectionStatus(AccountState account)
        {
            return (BaseMessage)Packets.Create(account.Market.ConnectionStatus, new Dictionary<string, object>
            {
                { "AccountName", account.Name },
                { "IsDesktopConnected", _core.ClientsOf(account).Any() },
            });
        }

        #endregion

        #region Requests

        /// <summary>
        /// The day's execution messages of the requested accounts (the user's linked accounts of the
        /// market when none are named), each list of the history filled with the messages of its
        /// exact type, and the current positions.
        /// </summary>
        private void SendHistory(Market market, ClientSession client, BaseMessage request)
        {
            var names = Packets.Names(request, "AccountNames");
            var accounts = (names ?? client.User.Accounts.ToList())
                .Select(name => _core.FindAccount(market, name))
                .Where(account => account != null && (client.User.IsManager || client.User.Accounts.Contains(account.Name)))
                .ToList();
            var response = (BaseMessage)Packets.Create(market.HistoryResponse, new Dictionary<string, object>
            {
                { "RequestId", Packets.Get(request, "RequestId") },
                { "ExecutionHistoryRequestType", Packets.Get(request, "ExecutionHistoryRequestType")
                                                 ?? Packets.Get(request, market.Name + "ExecutionHistoryRequestType") },
            });
            var historyProperty = market.HistoryResponse.GetProperty("ExecutionHistory");
            var history = Activator.CreateInstance(historyProperty.PropertyType);
            historyProperty.SetValue(response, history);
            foreach (var list in history.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(property => property.PropertyType.IsGenericType))
            {
                var elementType = list.PropertyType.GetGenericArguments()[0];
                var items = (IList)list.GetValue(history);
                foreach (var account in accounts)
                {
                    var messages = list.Name.StartsWith("Current", StringComparison.Ordinal)
                        ? account.Positions.Values.Where(position => elementType == market.Position)
                            .Select(position => Packets.Create(market.Position, PositionFields(account, position, _core.Prices(market, position.Symbol))))
                        : account.Log.Where(message => message.GetType() == elementType);
                    foreach (var message in messages)
                    {
                        items.Add(message);
                    }
                }
            }

            client.Send(market.ExecutionChannel, response);
        }

        /// <summary>
        /// The status of one order of a linked account, from its latest message and its sending.
        /// </summary>
        private void SendOrderStatus(Market market, ClientSession client, BaseMessage request)
        {
            var account = _core.LinkedAccount(market, client, Packets.Text(request, "AccountName"));
            var ticketNo = Packets.Long(request, "TicketNo");
            var clientOrderId = Packets.Text(request, "ClientOrderId");
            var order = account?.Orders.FirstOrDefault(each => ticketNo != 0 ? each.TicketNo == ticketNo : each.ClientOrderId == clientOrderId);
            client.Send(market.ExecutionChannel, (BaseMessage)Packets.Create(market.StatusResponse, new Dictionary<string, object>
            {
                { "RequestId", Packets.Get(request, "RequestId") },
                { "StatusInfo", order == null ? null : market.StatusInfo(order.Last, order.Sending) },
            }));
        }

        /// <summary>
        /// The market's routes from the file.
        /// </summary>
        private void SendRoutes(Market market, ClientSession client, BaseMessage request)
        {
            _core.File.Routes.TryGetValue(market.Name, out var routes);
            var configuration = Packets.Create(typeof(RoutesConfiguration), new Dictionary<string, object>
            {
                { "DefaultRoutes", routes?.DefaultRoutes ?? new List<string>() },
                { "SmartRouteName", routes?.SmartRouteName },
                { "StocksSupportedRoutes", new List<object>() },
            });
            client.Send(market.ExecutionChannel, (BaseMessage)Packets.Create(market.RoutesResponse, new Dictionary<string, object>
            {
                { "RequestId", Packets.Get(request, "RequestId") },
                { "RoutesConfiguration", configuration },
            }));
        }

        #endregion

        #region Message building

        /// <summary>
        /// The fields every order message shares, under both the equity and the crypto names
        /// (Route / Exchange, Shares / EntryShares), plus the given extras.
        /// </summary>
        public static Dictionary<string, object> Fields(OrderState order, string accountName, Dictionary<string, object> extra = null)
        {
            var fields = Stamp(accountName, new Dictionary<string, object>
            {
                { "UserName", order.UserName },
                { "ClientOrderId", order.ClientOrderId },
                { "TicketNo", order.TicketNo },
                { "TransactionNo", order.TransactionNo },
                { "Symbol", order.Symbol },
                { "Side", order.Side },
                { "OrderType", order.OrderType },
                { "TimeInForce", order.TimeInForce },
                { "Price", order.Price },
                { "StopPrice", order.StopPrice },
                { "Shares", order.EntryShares },
                { "EntryShares", order.EntryShares },
                { "Route", order.Route },
                { "Exchange", order.Route },
                { "Method", order.Method },
                { "IsHidden", order.IsHidden },
            });
            return extra == null ? fields : Merge(fields, extra);
        }

        public static Dictionary<string, object> Stamp(string accountName, Dictionary<string, object> fields)
        {
            var now = DateTime.Now;
            fields["AccountName"] = accountName;
            fields["Time"] = now;
            fields["ServerTime"] = now;
            return fields;
        }

        public static Dictionary<string, object> Merge(params Dictionary<string, object>[] parts)
        {
            var merged = new Dictionary<string, object>();
            foreach (var pair in parts.SelectMany(part => part))
            {
                merged[pair.Key] = pair.Value;
            }

            return merged;
        }

        private BaseMessage Send(Market market, OrderState order, ClientSession client, Type type, Dictionary<string, object> fields)
        {
            return order.Last = Emit(market, order.Account, client, type, fields);
        }

        private BaseMessage Emit(Market market, AccountState account, ClientSession origin, Type type, Dictionary<string, object> fields)
        {
            var message = (BaseMessage)Packets.Create(type, fields);
            _core.Emit(account, origin, market.ExecutionChannel, message);
            return message;
        }

        #endregion
    }
}
