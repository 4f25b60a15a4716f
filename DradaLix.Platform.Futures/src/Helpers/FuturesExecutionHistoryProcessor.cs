/*
 * Merges the message lists of a futures execution history into one list and sorts it into a single
 * timeline. Entries are ordered by ServerTime. When times are equal, two trading messages are
 * ordered by TicketNo and then by ActivityOrderId.
 */
using System;
using System.Collections.Generic;

using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Futures.Helpers
{
  public static class FuturesExecutionHistoryProcessor
  {
    public static List<FuturesExecutionData> GetCombinedHistory(FuturesExecutionHistory executionHistory)
    {
      var list = new List<FuturesExecutionData>();

      list.AddRange(executionHistory.Orders);
      list.AddRange(executionHistory.CancelOrders);
      list.AddRange(executionHistory.OrderErrors);

      list.AddRange(executionHistory.Sendings);
      list.AddRange(executionHistory.Cancellings);

      list.AddRange(executionHistory.Pendings);
      list.AddRange(executionHistory.Trades);

      list.AddRange(executionHistory.PositionUpdates);

      list.AddRange(executionHistory.Rejects);
      list.AddRange(executionHistory.CancelRejects);
      list.AddRange(executionHistory.Canceleds);
      list.AddRange(executionHistory.Alerts);

      list.Sort(HistoryComparer);

      return list;
    }

    /// <summary>
    /// Ties that reach the final return 0, such as a non-trading message against any message with
    /// the same ServerTime, have no defined order. List.Sort is not stable, so the order in which
    /// the lists were added does not decide them.
    /// </summary>
    private static IComparer<FuturesExecutionData> HistoryComparer { get; } =
      Comparer<FuturesExecutionData>.Create(
        (first, second) =>
          {
            if (first.ServerTime.Equals(second.ServerTime) == false)
              return first.ServerTime.CompareTo(second.ServerTime);

            if (first is FuturesTradingData firstMsg && second is FuturesTradingData secondMsg)
            {
              if (firstMsg.TicketNo != secondMsg.TicketNo)
                return firstMsg.TicketNo.CompareTo(secondMsg.TicketNo);
              else
                return firstMsg.ActivityOrderId.CompareTo(secondMsg.ActivityOrderId);
            }


            return 0;
          });
  }
}
