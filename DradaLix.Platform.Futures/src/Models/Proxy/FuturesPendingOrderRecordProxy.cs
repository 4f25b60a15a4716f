/*
 * Presents a pending order record to the UI through read-only pass-through properties. Instead of
 * forwarding every change at once, it collects the source's change notifications in 500 ms windows
 * and skips empty windows. The rest is moved onto the main thread, where one notification is
 * raised per distinct property name. Disposing ends the subscription.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Futures.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace DradaLix.Platform.Futures.Models.Proxy
{
    public class FuturesPendingOrderRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Window length in milliseconds; the UI sees a change up to this long after it happens.
        /// </summary>
        private const int PendingUpdateTick = 500;

        private readonly IDisposable _subscription;
        public readonly FuturesPendingOrderRecord OriginalPendingOrder;

        public FuturesPendingOrderRecordProxy(FuturesPendingOrderRecord pendingOrder)
        {
            OriginalPendingOrder = pendingOrder;

            // Buffer emits at the end of every window even when nothing changed, so the Where
            // drops empty lists and avoids needless work on the UI thread.
            _subscription = pendingOrder.Changed
                .Buffer(TimeSpan.FromMilliseconds(PendingUpdateTick))
                .Where(changes => changes.Count > 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    // Distinct collapses repeats; for example, five RemainShares changes in one
                    // window give one notification. The source's property names must match this
                    // proxy's names for bindings to react.
                    foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct())
                        this.RaisePropertyChanged(propertyName);
                });
        }

        public string AccountName => OriginalPendingOrder.AccountName;
        public long TicketNo => OriginalPendingOrder.TicketNo;
        public string ClientOrderId => OriginalPendingOrder.ClientOrderId;
        public string Symbol => OriginalPendingOrder.Symbol;
        public decimal EntryPrice => OriginalPendingOrder.EntryPrice;
        public decimal StopPrice => OriginalPendingOrder.StopPrice;
        public string Exchange => OriginalPendingOrder.Exchange;
        public string Method => OriginalPendingOrder.Method;
        public decimal EntryShares => OriginalPendingOrder.EntryShares;
        public decimal RemainShares => OriginalPendingOrder.RemainShares;
        public decimal FilledShares => OriginalPendingOrder.FilledShares;
        public bool IsHidden => OriginalPendingOrder.IsHidden;
        public DateTime GenerateTime => OriginalPendingOrder.GenerateTime;
        public DateTime LastUpdateTime => OriginalPendingOrder.LastUpdateTime;
        public CryptoOrderSide Side => OriginalPendingOrder.Side;
        public CryptoOrderType Type => OriginalPendingOrder.Type;
        public CryptoTimeInForce TimeInForce => OriginalPendingOrder.TimeInForce;


        /// <summary>
        /// Stops the buffered subscription. Without disposal it keeps running on the source's
        /// Changed stream.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
}
