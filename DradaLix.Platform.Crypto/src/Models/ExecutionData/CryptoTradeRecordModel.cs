/*
 * Builds a record of one crypto execution in its constructor by copying the fields of a
 * CryptoTrade message. PNL keeps the trade's gross P&L, and NetPNL ends as that P&L less the
 * trade's commission. Exchange is get-only.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Models.ExecutionData
{
    public class CryptoTradeRecordModel : TradeRecordModel<decimal, decimal, CryptoOrderSide, CryptoOrderType>
    {
        public CryptoTradeRecordModel(CryptoTrade trade)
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
            Exchange = trade.Exchange;
            Side = trade.Side;
            Symbol = trade.Symbol;
            MatchNo = trade.MatchNo;
            TicketNo = trade.TicketNo;
            Time = trade.Time;
            PNL = trade.Pnl;
            NetPNL = trade.Pnl;
            // This assignment decides the final NetPNL: a Pnl of 100 with a commission of 3 gives
            // 97.
            NetPNL = trade.Pnl - trade.Commission;
        }

        /// <summary>
        /// A get-only auto property, so only the constructor can assign it.
        /// </summary>
        public string Exchange { get; }
    }
}
