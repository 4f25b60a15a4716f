/*
 * Wraps one order record for display, with every property reading through to the wrapped model.
 * Change notifications from the record are collected in 500 ms buffers, and empty buffers are
 * skipped. The rest are handed to the UI thread, where each distinct changed property name is
 * raised once. Only the names that actually changed are raised, and Dispose stops the
 * subscription.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Futures.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI;

namespace DradaLix.Platform.Futures.Models.Proxy
{
    public class FuturesOrderRecordModelProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Buffer window: five changes to the same property within 500 ms produce a single
        /// notification for it.
        /// </summary>
        private const int OrderUpdateTick = 500; //Milliseconds
        private readonly IDisposable _subscription;

        public FuturesOrderRecordModelProxy(FuturesOrderRecordModel orderRecord)
        {
            OriginalOrderRecordModel = orderRecord;
            // The raised names are taken from the source model's change events, so they reach
            // bindings only where they match a property name on this proxy.
            _subscription = orderRecord.Changed
                .Buffer(TimeSpan.FromMilliseconds(OrderUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes => //The UI will be updated once the buffer is updated.
                {
                    // A name repeated within one batch, for example a status that changed twice,
                    // is raised only once.
                    foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct())
                        this.RaisePropertyChanged(propertyName);
                });
        }

        /// <summary>
        /// Exposed so callers can reach the underlying record, for example to look up or remove
        /// this proxy by its source.
        /// </summary>
        public readonly FuturesOrderRecordModel OriginalOrderRecordModel;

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

        public CryptoOrderSide Side => OriginalOrderRecordModel.Side;

        public CryptoOrderType Type => OriginalOrderRecordModel.Type;

        public CryptoTimeInForce TimeInForce => OriginalOrderRecordModel.TimeInForce;

        public OrderStatus Status => OriginalOrderRecordModel.Status;

        public void Dispose()
        {
            // Ends the buffered subscription; the wrapped record itself is neither owned nor
            // disposed here.
            _subscription?.Dispose();
        }
    }
}
