/*
 * Keeps a resting equity order as a pending-order row built from an EquityPending message. Later
 * pending messages refresh its share counts, and a limit order can be turned into a book level
 * entry.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI.Fody.Helpers;
using System;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    public class EquityPendingOrderRecord : PendingOrderRecord<double, int, EquityOrderSide, EquityOrderType, EquityTimeInForce>
    {
        public string Route { get; private set; }

        /// <summary>
        /// Filled shares start as EntryShares minus PendShares, and both timestamps take the
        /// message time.
        /// </summary>
        public static EquityPendingOrderRecord Create(EquityPending pending)
        {
            EquityPendingOrderRecord equityPendingPosition = new EquityPendingOrderRecord()
            {
                Symbol = pending.Symbol,
                AccountName = pending.AccountName,
                Side = pending.Side,
                Route = pending.Route,
                EntryShares = pending.EntryShares,
                RemainShares = pending.PendShares,
                FilledShares = pending.EntryShares - pending.PendShares,
                EntryPrice = pending.Price,
                StopPrice = pending.StopPrice,
                Type = pending.OrderType,
                TimeInForce = pending.TimeInForce,
                TicketNo = pending.TicketNo,
                ClientOrderId = pending.ClientOrderId,
                IsHidden = pending.IsHidden,
                GenerateTime = pending.Time,
                LastUpdateTime = pending.Time,
                Method = pending.Method,
            };

            return equityPendingPosition;
        }

        public void Update(EquityPending pending)
        {
            LastUpdateTime = pending.Time;
            EntryShares = pending.EntryShares;
            RemainShares = pending.PendShares;
            // Computed after EntryShares is reassigned, so it uses the message's entry count.
            FilledShares = EntryShares - RemainShares;
        }

        public EquityLevelData ToLevelData()
        {
            // Only limit orders produce a level. Every other type returns null, so callers must
            // check for it.
            if(Type != EquityOrderType.Limit)
            {
                return null;
            }

            // The entry sits at Level0 with Route as the market-maker id and remaining shares as
            // its size. Buy maps to Bid and any other side maps to Ask. For example, a 100-share
            // limit buy at 25.00 with 60 left becomes a 60-share bid at 25.00.
            var levelData = new EquityLevelData()
            {
                Symbol = Symbol,
                Level = EquityLevel.Level0,
                Price = this.EntryPrice,
                Mmid = this.Route,
                Shares = this.RemainShares,
                LevelDataSide = (this.Side == EquityOrderSide.Buy ? EquityLevelDataSide.Bid : EquityLevelDataSide.Ask),
            };
            return levelData;
        }
    }
}
