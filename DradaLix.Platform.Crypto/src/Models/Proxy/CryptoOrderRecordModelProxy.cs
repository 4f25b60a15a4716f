/*
 * Wraps an order record for UI binding and exposes getter-only properties that read straight from
 * it. It watches the record's Changed stream in 500 ms windows and re-raises each changed property
 * name once on the UI thread, so bindings pull the new value through the getters. A proxy property
 * refreshes only when the record raises a name that matches it. Dispose ends the subscription.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using ReactiveUI;

namespace DradaLix.Platform.Crypto.Models.Proxy
{
    public class CryptoOrderRecordModelProxy : ReactiveObject, IDisposable
    {
        private const int OrderUpdateTick = 500;

        private readonly IDisposable _subscription;

        /// <summary>
        /// A public field that gives callers the wrapped record itself, for example to act on the
        /// order behind a grid row.
        /// </summary>
        public readonly CryptoOrderRecordModel OriginalOrderRecordModel;

        public CryptoOrderRecordModelProxy(Crypto.Models.ExecutionData.CryptoOrderRecordModel orderRecord)
        {
            OriginalOrderRecordModel = orderRecord;
            // Empty windows are dropped so idle orders cost nothing on the UI thread. Distinct
            // collapses repeats, so five RemainShares changes within one window raise a single
            // notification.
            _subscription = OriginalOrderRecordModel.Changed.Buffer(TimeSpan.FromMilliseconds(OrderUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    foreach (var property in changes.Select(change => change.PropertyName).Distinct())
                        this.RaisePropertyChanged(property);
                });
        }

        public string AccountName => OriginalOrderRecordModel.AccountName;

        public string ClientOrderId => OriginalOrderRecordModel.ClientOrderId;

        public long TicketNo => OriginalOrderRecordModel.TicketNo;

        public string Symbol => OriginalOrderRecordModel.Symbol;

        public decimal EntryPrice => OriginalOrderRecordModel.EntryPrice;

        public decimal StopPrice => OriginalOrderRecordModel.StopPrice;

        public string Exchange => OriginalOrderRecordModel.Exchange;

        public decimal EntryShares => OriginalOrderRecordModel.EntryShares;

        public decimal RemainShares => OriginalOrderRecordModel.RemainShares;

        public decimal FilledShares => OriginalOrderRecordModel.FilledShares;

        public bool IsHidden => OriginalOrderRecordModel.IsHidden;

        public DateTime GenerateTime => OriginalOrderRecordModel.GenerateTime;

        public DateTime LastUpdateTime => OriginalOrderRecordModel.LastUpdateTime;

        public global::DradaLix.Shared.CryptoOrderSide Side => OriginalOrderRecordModel.Side;

        public global::DradaLix.Shared.CryptoOrderType Type => OriginalOrderRecordModel.Type;

        public global::DradaLix.Shared.CryptoTimeInForce TimeInForce => OriginalOrderRecordModel.TimeInForce;

        public Platform.Enums.OrderStatus Status => OriginalOrderRecordModel.Status;

        /// <summary>
        /// Stops the buffered subscription. A proxy that is never disposed keeps listening to the
        /// record.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }

}
