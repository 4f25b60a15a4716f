/*
 * Wraps a pending order record for display, exposing its fields as read-only pass-through
 * properties and forwarding its change notifications in batches. Changes are gathered for 500 ms,
 * empty batches are dropped, and each distinct property name in a batch is raised once on the UI
 * thread. The getters read the wrapped record live, so forwarded names must match these property
 * names for bindings to refresh.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.ExecutionData;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI;

namespace DradaLix.Platform.Equity.Models.Proxy
{
    public class PendingOrderRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Batch window in milliseconds; a burst of changes within it costs one notification per
        /// property.
        /// </summary>
        private const int PendingUpdateTick = 500;
        private readonly IDisposable _subscription;
        public readonly EquityPendingOrderRecord OriginalPendingOrder;

        public PendingOrderRecordProxy(EquityPendingOrderRecord pendingOrder)
        {
            OriginalPendingOrder = pendingOrder;
            // Buffer emits a list for every window even when nothing changed, hence the Count
            // filter. Example: RemainShares changing three times and FilledShares once within one
            // window raise two notifications.
            _subscription = pendingOrder.Changed
                .Buffer(TimeSpan.FromMilliseconds(PendingUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    foreach (var changeName in changes.Select(change => change.PropertyName).Distinct())
                    {
                        this.RaisePropertyChanged(changeName);
                    }
                });
        }

        /// <summary>
        /// Each getter reads the record when accessed, so a view sees the latest value even between
        /// forwarded notifications.
        /// </summary>
        public string AccountName
        {
            get { return OriginalPendingOrder.AccountName; }
        }

        public long TicketNo
        {
            get { return OriginalPendingOrder.TicketNo; }
        }

        public string ClientOrderId
        {
            get { return OriginalPendingOrder.ClientOrderId; }
        }

        public string Symbol
        {
            get { return OriginalPendingOrder.Symbol; }
        }

        public double EntryPrice
        {
            get { return OriginalPendingOrder.EntryPrice; }
        }

        public double StopPrice
        {
            get { return OriginalPendingOrder.StopPrice; }
        }

        public string Route
        {
            get { return OriginalPendingOrder.Route; }
        }

        public string Method
        {
            get { return OriginalPendingOrder.Method; }
        }

        public int EntryShares
        {
            get { return OriginalPendingOrder.EntryShares; }
        }

        public int RemainShares
        {
            get { return OriginalPendingOrder.RemainShares; }
        }

        public int FilledShares
        {
            get { return OriginalPendingOrder.FilledShares; }
        }

        public bool IsHidden
        {
            get { return OriginalPendingOrder.IsHidden; }
        }

        public DateTime GenerateTime
        {
            get { return OriginalPendingOrder.GenerateTime; }
        }

        public DateTime LastUpdateTime
        {
            get { return OriginalPendingOrder.LastUpdateTime; }
        }

        public EquityOrderSide Side
        {
            get { return OriginalPendingOrder.Side; }
        }

        public EquityOrderType Type
        {
            get { return OriginalPendingOrder.Type; }
        }

        public EquityTimeInForce TimeInForce
        {
            get { return OriginalPendingOrder.TimeInForce; }
        }

        /// <summary>
        /// Ends the subscription so no more notifications are raised on this proxy; the wrapped
        /// record is not disposed.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
}
