/*
 * Gives the UI a read-through view of a pending order record, with every property reading the
 * current value from the wrapped record. Change notices from the record are grouped into 500 ms
 * windows, and on the UI thread each distinct property name in a window is raised on the proxy.
 * Only names that match a proxy property refresh anything. Dispose ends the subscription.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using ReactiveUI;

namespace DradaLix.Platform.Crypto.Models.Proxy
{
    public class CryptoPendingOrderRecordProxy : ReactiveObject, IDisposable
    {
        private const int PendingUpdateTick = 500;

        private readonly IDisposable _subscription;

        /// <summary>
        /// Exposed so callers can reach the underlying pending order, for example to cancel or
        /// modify it.
        /// </summary>
        public readonly CryptoPendingOrderRecord OriginalPendingOrder;

        public CryptoPendingOrderRecordProxy(CryptoPendingOrderRecord pendingOrder)
        {
            OriginalPendingOrder = pendingOrder;
            // Windows with no changes are filtered out before any work is marshalled to the UI
            // thread. Within a window, each property name is raised only once, however many times
            // it changed.
            _subscription = OriginalPendingOrder.Changed.Buffer(TimeSpan.FromMilliseconds(PendingUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    foreach (var property in changes.Select(change => change.PropertyName).Distinct())
                        this.RaisePropertyChanged(property);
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

        public global::DradaLix.Shared.CryptoOrderSide Side => OriginalPendingOrder.Side;

        public global::DradaLix.Shared.CryptoOrderType Type => OriginalPendingOrder.Type;

        public global::DradaLix.Shared.CryptoTimeInForce TimeInForce => OriginalPendingOrder.TimeInForce;

        /// <summary>
        /// Disposing detaches the proxy from the record's Changed stream. Without this call, the
        /// record's updates keep reaching the proxy.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
}
