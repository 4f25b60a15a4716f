/*
 * Describes a resting crypto order built from a CryptoPending message. Create copies the identity,
 * price, type and routing fields and derives the filled count. Update later refreshes only the
 * time and the share counts. Exchange has a private setter, so Create is the only place that sets
 * it.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Models.ExecutionData
{
    public class CryptoPendingOrderRecord : PendingOrderRecord<decimal, decimal, CryptoOrderSide, CryptoOrderType, CryptoTimeInForce>
    {
        //------------------------------------------------------------------------------
        public string Exchange { get; private set; }

        //------------------------------------------------------------------------------
        public static CryptoPendingOrderRecord Create(CryptoPending item)
        {
            // GenerateTime and LastUpdateTime both start at the message time. FilledShares is
            // EntryShares minus PendShares, so 10 and 4 give 6.
            return new CryptoPendingOrderRecord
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
                ClientOrderId = item.ClientOrderId
            };
        }

        //------------------------------------------------------------------------------
        public void Update(CryptoPending pending)
        {
            // Price, type and identifiers are left alone. EntryShares is refreshed before
            // FilledShares is derived, so the difference uses the new entry count.
            LastUpdateTime = pending.Time;
            EntryShares = pending.EntryShares;
            RemainShares = pending.PendShares;
            FilledShares = EntryShares - RemainShares;
        }
    }
}
