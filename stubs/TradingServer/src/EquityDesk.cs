// Stand-in for the trading server: the equity-only execution requests of channel 3 — replace,
// delivery, short locates and position insert.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace TradingServer
{
    internal sealed class EquityDesk
    {
        #region Fields

        private readonly TradingServerCore _core;

        /// <summary>Locate offers by transaction number.</summary>
        private readonly Dictionary<string, LocateOrder> _locates = new Dictionary<string, LocateOrder>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        public EquityDesk(TradingServerCore core)
        {
            _core = core;
        }

        #endregion

        #region Registration

        public void Register(IDictionary<Type, Action<ClientSession, byte, BaseMessage>> handlers)
        {
            handlers[typeof(EquityReplaceOrder)] = (client, channel, message) => Replace(client, (EquityReplaceOrder)message);
            handlers[typeof(EquityDeliveryOrder)] = (client, channel, message) => Deliver(client, (EquityDeliveryOrder)message);
            handlers[typeof(LocateQuoteRequest)] = (client, channel, message) => QuoteLocate(client, (LocateQuoteRequest)message);
            handlers[typeof(LocateConfirmationRequest)] = (client, channel, message) => OrderLocate(client, (LocateConfirmationRequest)message);
            handlers[typeof(PositionInsertRequest)] = (client, channel, message) => InsertPositions(client, (PositionInsertRequest)message);
        }

        #endregion

        #region Replace

        /// <summary>
        /// Replacement, then Replaced and the order pending again with its new size and prices (its
        /// OrigClientOrderId is the replaced ticket number, which the client matches), or
        /// ReplaceReject for an order that is unknown or no longer working.
        /// </summary>
        private void Replace(ClientSession client, EquityReplaceOrder request)
        {
            var account = _core.LinkedAccount(Market.Equity, client, request.AccountName);
            account?.Log.Add(request);
            var order = account?.Orders.FirstOrDefault(each => request.TicketNo != 0 ? each.TicketNo == request.TicketNo : each.ClientOrderId == request.OriginalClientOrderId);
            var replace = ExecutionDesk.Stamp(request.AccountName, new Dictionary<string, object>
            {
                { "UserName", request.UserName ?? client.User.UserName },
                { "TicketNo", order?.TicketNo ?? request.TicketNo },
                { "ReplaceTicketNo", request.ReplaceTicketNo != 0 ? request.ReplaceTicketNo : _core.NextTicket() },
                { "TransactionNo", order?.TransactionNo ?? Guid.NewGuid() },
                { "ClientOrderId", request.ClientOrderId },
                { "OriginalClientOrderId", request.OriginalClientOrderId ?? order?.ClientOrderId },
            });
            Emit(account, client, typeof(EquityReplacement), ExecutionDesk.Merge(replace, new Dictionary<string, object>
            {
                { "NewSize", request.NewSize }, { "NewPrice", request.NewPrice }, { "NewLmtPrice", request.NewLmtPrice },
                { "NewStpPrice", request.NewStpPrice }, { "Symbol", request.Symbol }, { "Route", request.Route }, { "Method", request.Method },
                { "OrderType", request.OrderType }, { "TimeInForce", request.TimeInForce }, { "Side", request.Side },
            }));
            if (order == null || !order.IsWorking || request.NewSize <= 0)
            {
                var fields = order == null ? new Dictionary<string, object> { { "Symbol", request.Symbol } } : ExecutionDesk.Fields(order, request.AccountName);
                Emit(account, client, typeof(EquityReplaceReject), ExecutionDesk.Merge(fields, replace, new Dictionary<string, object>
                {
                    { "RejectReason", order == null ? "Unknown order." : !order.IsWorking ? "The order is no longer working." : "No shares." },
                }));
                return;
            }

            var replacedShares = order.RemainShares;
            order.EntryShares = order.FilledShares + order.CanceledShares + request.NewSize;
            var newPrice = request.NewLmtPrice != 0 ? request.NewLmtPrice : request.NewPrice;
            order.Price = newPrice != 0 ? newPrice : order.Price;
            order.StopPrice = request.NewStpPrice != 0 ? request.NewStpPrice : order.StopPrice;
            order.ClientOrderId = request.ClientOrderId ?? order.ClientOrderId;
            order.Last = Emit(account, client, typeof(EquityReplaced), ExecutionDesk.Fields(order, request.AccountName, ExecutionDesk.Merge(replace, new Dictionary<string, object>
            {
                { "ClientOrderId", order.ClientOrderId }, { "ReplacedShares", replacedShares },
                { "RemainShares", order.RemainShares }, { "ReplaceReason", "Replaced by user." },
            })));
            order.Last = Emit(account, client, typeof(EquityPending), ExecutionDesk.Fields(order, request.AccountName, new Dictionary<string, object>
            {
                { "PendShares", order.RemainShares }, { "IsReplaced", true }, { "OrigClientOrderId", order.TicketNo.ToString() },
            }));
            _core.Execution.TryFill(order);
            _core.Execution.SendStatistics(account);
        }

        #endregion

        #region Delivery

        /// <summary>
        /// DeliverySending, then the filled shares of the order move from the equity position into
        /// the account's commodity position (CommodityTrade, CommodityPosition, its open update,
        /// DeliveryConfirmation), or DeliveryReject when there is nothing (more) to deliver.
        /// </summary>
        private void Deliver(ClientSession client, EquityDeliveryOrder request)
        {
            var account = _core.LinkedAccount(Market.Equity, client, request.AccountName);
            account?.Log.Add(request);
            var order = account?.Orders.FirstOrDefault(each => request.TicketNo != 0 ? each.TicketNo == request.TicketNo : each.ClientOrderId == request.ClientOrderId);
            var delivery = ExecutionDesk.Stamp(request.AccountName, new Dictionary<string, object>
            {
                { "UserName", request.UserName ?? client.User.UserName },
                { "TicketNo", order?.TicketNo ?? request.TicketNo },
                { "DeliveryTicketNo", request.DeliveryTicketNo != 0 ? request.DeliveryTicketNo : _core.NextTicket() },
                { "TransactionNo", request.TransactionNo != Guid.Empty ? request.TransactionNo : Guid.NewGuid() },
                { "ClientOrderId", request.ClientOrderId },
            });
            Emit(account, client, typeof(EquityDeliverySending), delivery);
            var key = order?.Symbol.ToUpperInvariant();
            var held = order != null && account.Positions.TryGetValue(key, out var holding) ? holding.Shares * (order.IsBuy ? 1 : -1) : 0;
            var reason = order == null ? "Unknown order."
                : order.IsDelivered ? "The order is already delivered."
                : order.FilledShares <= 0 ? "Nothing filled to deliver."
                : held < order.FilledShares ? "The position no longer holds the filled shares." : null;
            if (reason != null)
            {
                Emit(account, client, typeof(EquityDeliveryReject), ExecutionDesk.Merge(delivery, new Dictionary<string, object> { { "RejectReason", reason } }));
                return;
            }

            order.IsDelivered = true;
            var prices = _core.Prices(Market.Equity, order.Symbol);
            var cost = account.Positions[key].AveragePrice;
            account.Positions[key].Apply(!order.IsBuy, order.FilledShares, cost);
            if (!account.Commodities.TryGetValue(key, out var commodity))
            {
                commodity = new PositionState { Symbol = order.Symbol, Route = order.Route };
                account.Commodities[key] = commodity;
            }

            commodity.Apply(order.IsBuy, order.FilledShares, cost);
            Emit(account, client, typeof(CommodityTrade), ExecutionDesk.Fields(order, request.AccountName, ExecutionDesk.Merge(delivery, new Dictionary<string, object>
            {
                { "ReferenceTicketNo", order.TicketNo }, { "ReferenceAccountName", account.Name }, { "EntryPrice", order.Price },
                { "ExecPrice", commodity.AveragePrice }, { "ExecShares", order.FilledShares }, { "RemainShares", 0 },
            })));
            var position = new Dictionary<string, object>
            {
                { "Symbol", commodity.Symbol }, { "Side", commodity.Shares >= 0 ? "Buy" : Market.Equity.ShortSide },
                { "Shares", Math.Abs(commodity.Shares) }, { "Price", commodity.AveragePrice },
                { "Open", commodity.Unrealized(prices, true) }, { "OpenPrint", commodity.Unrealized(prices, false) },
                { "LastQuotePrice", prices.Bid }, { "LastPrintPrice", prices.Last },
            };
            Emit(account, client, typeof(CommodityPosition), ExecutionDesk.Stamp(account.Name, position));
            _core.Execution.SendPosition(account, account.Positions[key]);
            Emit(account, client, typeof(CommodityPositionOpenUpdate), ExecutionDesk.Stamp(account.Name, new Dictionary<string, object>
            {
                { "TransactionNo", delivery["TransactionNo"] }, { "Open", commodity.Unrealized(prices, true) },
                { "LastPrice", prices.Last }, { "OpenUpdateReason", Market.Equity.PrintReason },
            }));
            Emit(account, client, typeof(EquityDeliveryConfirmation), ExecutionDesk.Merge(delivery, new Dictionary<string, object>
            {
                { "ReferenceAccountName", account.Name },
            }));
            _core.Execution.SendStatistics(account);
        }

        #endregion

        #region Locates

        /// <summary>
        /// A locate quote: an offer for the requested shares at a fee per share from the symbol's
        /// price, or LocateOrderError for an unknown symbol or no shares.
        /// </summary>
        private void QuoteLocate(ClientSession client, LocateQuoteRequest request)
        {
            var account = _core.LinkedAccount(Market.Equity, client, request.AccountName);
            var prices = _core.Prices(Market.Equity, request.Symbol);
            var reason = account == null ? $"Unknown account {request.AccountName}."
                : prices == null ? $"Unknown symbol {request.Symbol}."
                : request.RequestedShares <= 0 ? "No shares." : null;
            if (reason != null)
            {
                Emit(account, client, typeof(LocateOrderError), ExecutionDesk.Stamp(request.AccountName, new Dictionary<string, object>
                {
                    { "ClientLocateId", request.ClientLocateId }, { "UserName", request.UserName }, { "Symbol", request.Symbol },
                    { "QuoteRequestedShares", request.RequestedShares }, { "LocateStatus", "QuoteRejected" }, { "RejectReason", reason },
                }));
                return;
            }

            var locate = (LocateOrder)Packets.Create(typeof(LocateOrder), ExecutionDesk.Stamp(account.Name, new Dictionary<string, object>
            {
                { "ExecutionId", _core.NextTicket().ToString() }, { "ClientLocateId", request.ClientLocateId },
                { "TransactionNo", Guid.NewGuid() }, { "UserName", request.UserName ?? client.User.UserName }, { "Symbol", request.Symbol },
                { "QuoteRequestedShares", request.RequestedShares }, { "OfferShares", request.RequestedShares },
                { "OfferPrice", Math.Max(0.01m, Math.Round(prices.Last * 0.002m, 2)) },
                { "LocateStatus", "OfferReceived" }, { "TransactionTime", DateTime.Now },
            }));
            _locates[locate.TransactionNo.ToString()] = locate;
            _core.Emit(account, client, Market.Equity.ExecutionChannel, locate);
        }

        /// <summary>
        /// Orders an offered locate: accepted, then filled at the offer price, or rejected when more
        /// shares are ordered than offered; LocateOrderError for an unknown offer.
        /// </summary>
        private void OrderLocate(ClientSession client, LocateConfirmationRequest request)
        {
            var account = _core.LinkedAccount(Market.Equity, client, request.AccountName);
            if (account == null || !_locates.TryGetValue(request.TransactionNo ?? string.Empty, out var offer))
            {
                Emit(account, client, typeof(LocateOrderError), ExecutionDesk.Stamp(request.AccountName, new Dictionary<string, object>
                {
                    { "ClientLocateId", request.ClientLocateId }, { "UserName", request.UserName }, { "Symbol", request.Symbol },
                    { "OrderRequestedShares", request.OrderedShares }, { "LocateStatus", "OrderRejected" },
                    { "RejectReason", account == null ? $"Unknown account {request.AccountName}." : "Unknown locate offer." },
                }));
                return;
            }

            var locate = (LocateOrder)offer.ShallowCopy();
            locate.OrderRequestedShares = request.OrderedShares;
            locate.Price = request.Price;
            locate.LocateOrderType = request.OrderType;
            locate.TimeInForce = request.TimeInForce;
            locate.Time = locate.ServerTime = locate.TransactionTime = DateTime.Now;
            if (request.OrderedShares <= 0 || request.OrderedShares > offer.OfferShares)
            {
                locate.LocateStatus = LocateStatus.OrderRejected;
                locate.RejectReason = $"{request.OrderedShares} shares ordered, {offer.OfferShares} offered.";
                _core.Emit(account, client, Market.Equity.ExecutionChannel, locate);
                return;
            }

            locate.LocateStatus = LocateStatus.OrderAccepted;
            _core.Emit(account, client, Market.Equity.ExecutionChannel, locate);
            var filled = (LocateOrder)locate.ShallowCopy();
            filled.LocateStatus = LocateStatus.OrderFilled;
            filled.ExecutedShares = request.OrderedShares;
            filled.ExecPrice = offer.OfferPrice;
            _locates.Remove(request.TransactionNo);
            _core.Emit(account, client, Market.Equity.ExecutionChannel, filled);
        }

        #endregion

        #region Position insert

        /// <summary>
        /// Inserts each position (account, symbol, side, shares, price) into a linked account; the
        /// ones naming an unknown account or symbol, or no shares, come back as failed.
        /// </summary>
        private void InsertPositions(ClientSession client, PositionInsertRequest request)
        {
            var response = new PositionInsertResponse(request.RequestId);
            foreach (var item in request.PositionsList ?? new List<PositionDataForInsert>())
            {
                var account = _core.LinkedAccount(Market.Equity, client, Packets.Text(item, "AccountName"));
                var symbol = Packets.Text(item, "Symbol");
                var shares = Packets.Number(item, "Shares");
                var prices = _core.Prices(Market.Equity, symbol);
                if (account == null || prices == null || shares == 0)
                {
                    response.FailedPositions.Add(item);
                    continue;
                }

                var key = symbol.ToUpperInvariant();
                if (!account.Positions.TryGetValue(key, out var position))
                {
                    position = new PositionState { Symbol = symbol };
                    account.Positions[key] = position;
                }

                var price = Packets.Number(item, "Price");
                var side = Packets.Text(item, "Side") ?? (shares > 0 ? "Buy" : Market.Equity.ShortSide);
                position.Apply(side.StartsWith("B", StringComparison.OrdinalIgnoreCase), Math.Abs(shares), price != 0 ? price : prices.Last);
                response.InsertedPositions.Add(item);
                _core.Execution.SendPosition(account, position);
                _core.Execution.SendStatistics(account);
            }

            response.Status = response.FailedPositions.Count == 0 ? RequestResultType.Success : TradingServerCore.Failure;
            response.Comment = $"{response.InsertedPositions.Count} inserted, {response.FailedPositions.Count} failed.";
            client.Send(Market.Equity.ExecutionChannel, response);
        }

        #endregion

        #region Sending

        private BaseMessage Emit(AccountState account, ClientSession client, Type type, Dictionary<string, object> fields)
        {
            var message = (BaseMessage)Packets.Create(type, fields);
            _core.Emit(account, client, Market.Equity.ExecutionChannel, message);
            return message;
        }

        #endregion
    }
}
