/*
 * Merges every list of a CryptoExecutionHistory into one list ordered as a single timeline.
 * Entries sort by ServerTime first. At equal times, two trading-data entries are ordered by
 * TicketNo and then by ActivityOrderId, while any pair that includes another type compares as
 * equal.
 */
using DradaLix.Framework.Messages;
using System;
using System.Collections.Generic;

namespace DradaLix.Platform.Crypto.Helpers
{
    public static class CryptoExecutionHistoryProcessor
    {
        private static IComparer<CryptoExecutionData> HistoryComparer { get; } = Comparer<CryptoExecutionData>.Create(
            (CryptoExecutionData first, CryptoExecutionData second) =>
            {
                if (!first.ServerTime.Equals(second.ServerTime))
                    return first.ServerTime.CompareTo(second.ServerTime);

                // Both entries must be CryptoTradingData for the ticket tie-break. Otherwise 0 is
                // returned, and their relative order is left to the sort.
                if (!(first is CryptoTradingData cryptoFirst) || !(second is CryptoTradingData cryptoSecond))
                    return 0;

                if (cryptoFirst.TicketNo != cryptoSecond.TicketNo)
                    return cryptoFirst.TicketNo.CompareTo(cryptoSecond.TicketNo);
                return cryptoFirst.ActivityOrderId.CompareTo(cryptoSecond.ActivityOrderId);
            });

        public static List<CryptoExecutionData> GetCombinedHistory(CryptoExecutionHistory executionHistory)
        {
            var combined = new List<CryptoExecutionData>();
            combined.AddRange(executionHistory.Orders);
            combined.AddRange(executionHistory.CancelOrders);
            combined.AddRange(executionHistory.OrderErrors);
            combined.AddRange(executionHistory.Sendings);
            combined.AddRange(executionHistory.Cancellings);
            combined.AddRange(executionHistory.Pendings);
            combined.AddRange(executionHistory.Trades);
            combined.AddRange(executionHistory.PositionUpdates);
            combined.AddRange(executionHistory.Rejects);
            combined.AddRange(executionHistory.CancelRejects);
            combined.AddRange(executionHistory.Canceleds);
            combined.AddRange(executionHistory.Alerts);
            // List.Sort is not stable, so entries the comparer treats as equal do not keep the
            // order in which their lists were appended above.
            combined.Sort(HistoryComparer);
            return combined;
        }
    }
}
