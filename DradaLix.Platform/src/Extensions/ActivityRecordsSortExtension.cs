/*
 * Provides one shared comparer that sorts activity records newest first by server time.
 */
using System;
using System.Collections.Generic;
using DradaLix.Platform.Models.ExecutionData;

namespace DradaLix.Platform.Extensions
{
    public static class ActivityRecordsSortExtension
    {
        public static IComparer<ActivityRecordModel> ActivityItemComparer { get; } =
            Comparer<ActivityRecordModel>.Create(
                (first, second) =>
                {
                    // Equal server times fall back to order id, also descending: ids 3 and 5 at
                    // the same time sort as 5, then 3.
                    if (second.ServerTime.Equals(first.ServerTime)) return second.ActivityOrderId.CompareTo(first.ActivityOrderId);
                    return second.ServerTime.CompareTo(first.ServerTime);
                });
    }
}
