/*
 * Holds one activity row for an order event (user, account, order id, status, message and three
 * timestamps) as a ReactiveUI object, where each [Reactive] property raises a change notification
 * when set.
 */
using DradaLix.Platform.Enums;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;


namespace DradaLix.Platform.Models.ExecutionData
{
    public class ActivityRecordModel : ReactiveObject
    {
        /// <summary>
        /// These two are plain auto-properties, so unlike the rest they raise no change
        /// notification and bound views won't refresh when they change.
        /// </summary>
        public string MarketType { get; set; }
        public int ActivityOrderId { get; set; }

        [Reactive] public string UserName { get; set; }
        [Reactive] public string AccountName { get; set; }
        [Reactive] public string OrderId { get; set; }
        [Reactive] public OrderStatus Status { get; set; }
        [Reactive] public string Message { get; set; }
        [Reactive] public string Brief { get; set; }
        [Reactive] public DateTime MarketTime { get; set; }
        [Reactive] public DateTime ServerTime { get; set; }
        [Reactive] public DateTime Date { get; set; }
    }
}
