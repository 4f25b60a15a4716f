/*
 * Turns one FuturesTrade message into a trade record. All values are copied in the constructor.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Models.ExecutionData
{
    public class FuturesTradeRecordModel : TradeRecordModel<decimal, decimal, CryptoOrderSide, CryptoOrderType>
    {
        public FuturesTradeRecordModel(FuturesTrade trade)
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
            // PNL keeps the gross profit from the message.
            PNL = trade.Pnl;
            NetPNL = trade.Pnl;
            // NetPNL ends as profit minus commission: Pnl 30 with Commission 2 gives 28.
            NetPNL = trade.Pnl - trade.Commission;
        }

        /// <summary>
        /// Exchange is get-only, so only the constructor sets it.
        /// </summary>
        public string Exchange { get;  }
    }
}
