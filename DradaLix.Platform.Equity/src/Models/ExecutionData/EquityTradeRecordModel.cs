/*
 * Turns an EquityTrade message into a trade record. The constructor copies each field once and
 * computes net profit.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    public class EquityTradeRecordModel : TradeRecordModel<double, int, EquityOrderSide, EquityOrderType>
    {
        public EquityTradeRecordModel(EquityTrade trade)
        {
            Account = trade.AccountName;
            Commission = trade.Commission;
            Method = trade.Method;
            RemainShares = trade.RemainShares;
            ServerTime = trade.ServerTime;
            User = trade.UserName;
            EntryShares = trade.EntryShares;
            EntryPrice = trade.EntryPrice;
            ExecPrice = trade.ExecPrice;
            ExecShares = trade.ExecShares;
            OrderType = trade.OrderType;
            Route = trade.Route;
            Side = trade.Side;
            Symbol = trade.Symbol;
            MatchNo = trade.MatchNo;
            TicketNo = trade.TicketNo;
            Time = trade.Time;
            PNL = trade.Pnl;
            // Net profit is gross PnL minus commission: a Pnl of 120 with a Commission of 4.5
            // gives 115.5.
            NetPNL = trade.Pnl - trade.Commission;
        }

        /// <summary>
        /// Route has no setter, so only the constructor assigns it.
        /// </summary>
        public string Route { get; }
    }
}
