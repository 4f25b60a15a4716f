/*
 * Merges every kind of execution record in an EquityExecutionHistory into one list and sorts it
 * into a single timeline. GetCombinedHistory appends the twelve collections one after another and
 * then sorts the whole list once with HistoryComparer.
 */
using System.Collections.Generic;
using DradaLix.Framework;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Equity.Helpers
{
    internal static class ExecutionHistoryProcessor
    {
        /// <summary>
        /// Sorts by earlier ServerTime first. When times are equal and both records are
        /// EquityTradingData, the lower TicketNo comes first, then the lower ActivityOrderId within
        /// the same ticket.
        /// </summary>
        private static IComparer<EquityExecutionData> HistoryComparer { get; } = Comparer<EquityExecutionData>.Create((first, second) =>
        {
            if (!first.ServerTime.Equals(second.ServerTime)) return first.ServerTime.CompareTo(second.ServerTime);

            var firstTradingData  = first as EquityTradingData;
            var secondTradingData = second as EquityTradingData;
            // A record that is not EquityTradingData ties with any other record at the same server
            // time.
            if (firstTradingData == null || secondTradingData == null) return 0;

            return firstTradingData.TicketNo == secondTradingData.TicketNo
                       ? firstTradingData.ActivityOrderId.CompareTo(secondTradingData.ActivityOrderId)
                       : firstTradingData.TicketNo.CompareTo(secondTradingData.TicketNo);
        });

        internal static List<EquityExecutionData> GetCombinedHistory(EquityExecutionHistory executionHistory)
        {
            var combinedHistory = new List<EquityExecutionData>();

            combinedHistory.AddRange(executionHistory.Orders);
            combinedHistory.AddRange(executionHistory.CancelOrders);
            combinedHistory.AddRange(executionHistory.OrderErrors);
            combinedHistory.AddRange(executionHistory.Sendings);
            combinedHistory.AddRange(executionHistory.Cancellings);
            combinedHistory.AddRange(executionHistory.Pendings);
            combinedHistory.AddRange(executionHistory.Trades);
            combinedHistory.AddRange(executionHistory.PositionUpdates);
            combinedHistory.AddRange(executionHistory.Rejects);
            combinedHistory.AddRange(executionHistory.CancelRejects);
            combinedHistory.AddRange(executionHistory.Canceleds);
            combinedHistory.AddRange(executionHistory.Alerts);

            // List.Sort is not stable, so records that compare equal may not keep the order in
            // which they were appended.
            combinedHistory.Sort(HistoryComparer);

            return combinedHistory;
        }
    }
}
