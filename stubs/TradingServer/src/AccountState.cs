// Stand-in for the trading server: what it knows of one trading account — its account info as the
// framework describes it, its working orders, its positions and the day's messages.

using System;
using System.Collections.Generic;
using System.Linq;
using DradaLix.Interfaces;

namespace TradingServer
{
    /// <summary>
    /// One account of one market. <see cref="Info"/> is the market's account info message; its
    /// statistics are recomputed from the fills by <see cref="Statistics"/>.
    /// </summary>
    internal sealed class AccountState
    {
        #region Constructors

        public AccountState(Market market, BaseMessage info, decimal startBalance, decimal commissionRate)
        {
            Market = market;
            Info = info;
            StartBalance = startBalance;
            CommissionRate = commissionRate;
        }

        #endregion

        #region Properties

        public Market Market { get; }

        public string Name => Packets.Text(Info, "AccountName");

        public BaseMessage Info { get; set; }

        public decimal StartBalance { get; set; }

        public decimal CommissionRate { get; set; }

        public decimal Realized { get; set; }

        public decimal Commissions { get; set; }

        public int ExecutedTickets { get; set; }

        public decimal ExecutedShares { get; set; }

        public decimal EnteredShares { get; set; }

        public Dictionary<string, PositionState> Positions { get; } = new Dictionary<string, PositionState>();

        /// <summary>Delivered (commodity) positions of an equity account.</summary>
        public Dictionary<string, PositionState> Commodities { get; } = new Dictionary<string, PositionState>();

        public List<OrderState> Orders { get; } = new List<OrderState>();

        /// <summary>Every execution message of the day, incoming orders and cancels included, in order.</summary>
        public List<BaseMessage> Log { get; } = new List<BaseMessage>();

        public IEnumerable<OrderState> Working => Orders.Where(order => order.IsWorking);

        #endregion

        #region Methods

        /// <summary>
        /// The day's statistics from the fills, the positions at the given prices and the working
        /// orders, under the names the equity, crypto and futures statistics share.
        /// </summary>
        public Dictionary<string, object> Statistics(Func<string, PriceGenerator> prices)
        {
            var open = Positions.Values.Sum(position => position.Unrealized(prices(position.Symbol), true));
            var openPrint = Positions.Values.Sum(position => position.Unrealized(prices(position.Symbol), false));
            var usedBp = Positions.Values.Sum(position => Math.Abs(position.Shares) * position.AveragePrice);
            var pendBp = Working.Sum(order => order.RemainShares * order.ReferencePrice(prices(order.Symbol)));
            var closePendBp = Working.Where(order => order.Closes(this)).Sum(order => order.RemainShares * order.ReferencePrice(prices(order.Symbol)));
            var balance = StartBalance + Realized - Commissions;
            return new Dictionary<string, object>
            {
                { "PendingTickets", Working.Count() },
                { "ExecutedTicketsAtDay", ExecutedTickets },
                { "ExecutedSharesAtDay", ExecutedShares },
                { "Open", open },
                { "OpenPrint", openPrint },
                { "Close", Realized },
                { "Close1Day", Realized },
                { "Close30Days", Realized },
                { "MonthlyClose", Realized },
                { "UsedBp", usedBp + pendBp },
                { "PendBp", pendBp },
                { "SharesAtDay", EnteredShares },
                { "OpenShares", Positions.Values.Sum(position => Math.Abs(position.Shares)) },
                { "AcceptedSharesCount", Orders.Where(order => order.IsAccepted).Sum(order => order.EntryShares) },
                { "ClosePendBp", closePendBp },
                { "Balance", balance },
                { "AvailableBalance", balance - usedBp - pendBp },
                { "Commissions", Commissions },
                { "Commissions1Day", Commissions },
                { "Commissions30Days", Commissions },
            };
        }

        #endregion
    }

    /// <summary>
    /// A position: signed shares (short below zero) at an average price, with its realized result.
    /// </summary>
    internal sealed class PositionState
    {
        #region Properties

        public string Symbol { get; set; }

        public string Route { get; set; }

        public decimal Shares { get; set; }

        public decimal AveragePrice { get; set; }

        public decimal Realized { get; set; }

        public decimal Commission { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Applies a fill and returns the profit or loss it realized.
        /// </summary>
        public decimal Apply(bool buy, decimal shares, decimal price)
        {
            var signed = buy ? shares : -shares;
            decimal realized = 0;
            if (Shares != 0 && Math.Sign(Shares) != Math.Sign(signed))
            {
                var closed = Math.Min(Math.Abs(Shares), shares);
                realized = closed * (price - AveragePrice) * Math.Sign(Shares);
                Shares += Math.Sign(signed) * closed;
                signed -= Math.Sign(signed) * closed;
                if (Shares == 0)
                {
                    AveragePrice = 0;
                }
            }

            if (signed != 0)
            {
                AveragePrice = (AveragePrice * Math.Abs(Shares) + price * Math.Abs(signed)) / (Math.Abs(Shares) + Math.Abs(signed));
                Shares += signed;
            }

            Realized += realized;
            return realized;
        }

        /// <summary>
        /// The open result at the quote a close would take (bid for a long, ask for a short) or at
        /// the last print.
        /// </summary>
        public decimal Unrealized(PriceGenerator prices, bool quote)
        {
            if (Shares == 0 || prices == null)
            {
                return 0;
            }

            var price = quote ? (Shares > 0 ? prices.Bid : prices.Ask) : prices.Last;
            return (price - AveragePrice) * Shares;
        }

        #endregion
    }

    /// <summary>
    /// An order as the server works it. Side, type and time in force keep the names of the
    /// market's enum members.
    /// </summary>
    internal sealed class OrderState
    {
        #region Properties

        public AccountState Account { get; set; }

        public string UserName { get; set; }

        public string ClientOrderId { get; set; }

        public long TicketNo { get; set; }

        public Guid TransactionNo { get; set; }

        public string Symbol { get; set; }

        public string Side { get; set; }

        public string OrderType { get; set; }

        public string TimeInForce { get; set; }

        public decimal Price { get; set; }

        public decimal StopPrice { get; set; }

        public decimal EntryShares { get; set; }

        public decimal FilledShares { get; set; }

        public decimal RemainShares => EntryShares - FilledShares - CanceledShares;

        public decimal CanceledShares { get; set; }

        public string Route { get; set; }

        public string Method { get; set; }

        public bool IsHidden { get; set; }

        public bool IsWorking { get; set; }

        public bool IsAccepted { get; set; }

        public bool StopTriggered { get; set; }

        public bool IsDelivered { get; set; }

        public BaseMessage Sending { get; set; }

        /// <summary>The latest execution message of this order.</summary>
        public BaseMessage Last { get; set; }

        public bool IsBuy => Side.StartsWith("B", StringComparison.OrdinalIgnoreCase);

        public bool IsMarket => !IsLimit && !IsStop;

        public bool IsLimit => OrderType.Equals("Limit", StringComparison.OrdinalIgnoreCase) || IsStopLimit;

        public bool IsStop => OrderType.Equals("Stop", StringComparison.OrdinalIgnoreCase) || IsStopLimit;

        public bool IsStopLimit => OrderType.Equals("StopLimit", StringComparison.OrdinalIgnoreCase)
                                   || OrderType.Equals("STPLMT", StringComparison.OrdinalIgnoreCase)
                                   || OrderType.Equals("STOP_LIMIT", StringComparison.OrdinalIgnoreCase);

        #endregion

        #region Methods

        /// <summary>
        /// The price this order fills at now, or null while it cannot fill: a market order at the
        /// last price, a limit order at its price once the last price reaches it, a stop order once
        /// the last price passes its stop.
        /// </summary>
        public decimal? FillPrice(PriceGenerator prices)
        {
            if (IsStop && !StopTriggered)
            {
                var stop = StopPrice > 0 ? StopPrice : Price;
                if (IsBuy ? prices.Last < stop : prices.Last > stop)
                {
                    return null;
                }

                StopTriggered = true;
            }

            if (!IsLimit)
            {
                return prices.Last;
            }

            return (IsBuy ? prices.Last <= Price : prices.Last >= Price) ? Price : null;
        }

        /// <summary>
        /// The price the buying power of this order is counted at.
        /// </summary>
        public decimal ReferencePrice(PriceGenerator prices)
        {
            return IsLimit ? Price : prices?.Last ?? Price;
        }

        /// <summary>
        /// True when this order reduces the account's position in its symbol.
        /// </summary>
        public bool Closes(AccountState account)
        {
            return account.Positions.TryGetValue(Symbol, out var position)
                   && position.Shares != 0 && position.Shares > 0 != IsBuy;
        }

        #endregion
    }
}
