/*
 * Builds and refreshes a snapshot of one pending futures order from FuturesPending messages.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;
using System;

namespace DradaLix.Platform.Futures.Models.ExecutionData
{
    public class FuturesPendingOrderRecord : PendingOrderRecord<decimal, decimal, CryptoOrderSide, CryptoOrderType, CryptoTimeInForce>
    {
        /// <summary>
        /// Exchange can be set only inside this class, so it is fixed in Create and Update leaves
        /// it alone.
        /// </summary>
        public string Exchange { get; private set; }

        public static FuturesPendingOrderRecord Create(FuturesPending item)
        {
            var record = new FuturesPendingOrderRecord
            {
                Symbol = item.Symbol,
                AccountName = item.AccountName,
                Side = item.Side,
                Exchange = item.Exchange,
                EntryShares = item.EntryShares,
                RemainShares = item.PendShares,
                FilledShares = item.EntryShares - item.PendShares,
                EntryPrice = item.Price,
                StopPrice = item.StopPrice,
                Type = item.OrderType,
                TimeInForce = item.TimeInForce,
                TicketNo = item.TicketNo,
                IsHidden = item.IsHidden,
                GenerateTime = item.Time,
                LastUpdateTime = item.Time,
                Method = item.Method,
                ClientOrderId = item.ClientOrderId,
            };

            return record;
        }

        public void Update(FuturesPending pending)
        {
            LastUpdateTime = pending.Time;
            // EntryShares is refreshed before FilledShares is derived from it, so a changed entry
            // size shows in the filled count.
            EntryShares = pending.EntryShares;
            RemainShares = pending.PendShares;
            FilledShares = EntryShares - RemainShares;
        }
    }
}
