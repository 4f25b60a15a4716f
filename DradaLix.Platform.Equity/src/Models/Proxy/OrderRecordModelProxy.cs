/*
 * Wraps an equity order record for display and relays its change notifications in batches. Reads
 * go straight to the wrapped record, and only the names of changed properties are forwarded. The
 * record's Changed stream is cut into 500 ms windows, and empty windows are dropped. The remaining
 * windows are handed to the UI scheduler, where each distinct property name is raised once on the
 * proxy. Dispose ends the relay.
 */
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Models.Proxy
{
    public class OrderRecordModelProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Window length in milliseconds for batching the record's change notifications.
        /// </summary>
        const int OrderUpdateTick = 500;

        public readonly EquityOrderRecordModel OriginalOrderRecordModel;
        private readonly IDisposable _subscription;

        public OrderRecordModelProxy(EquityOrderRecordModel orderRecord)
        {
            OriginalOrderRecordModel = orderRecord;
            // Names are forwarded exactly as the record reports them, so a binding on the proxy
            // refreshes only where the proxy has a property of the same name. For example, three
            // RemainShares changes and one Status change inside one window raise RemainShares and
            // Status once each.
            _subscription = orderRecord.Changed
                .Buffer(TimeSpan.FromMilliseconds(OrderUpdateTick))
                .Where(changes => changes.Count != 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    // Deduplicates the names so a property changed several times in one window is
                    // raised only once.
                    var distinctChanges = changes.Select(change => change.PropertyName).Distinct();

                    foreach (var distinctChange in distinctChanges)
                    {
                        this.RaisePropertyChanged(distinctChange);
                    }
                });
        }

        public string AccountName => OriginalOrderRecordModel.AccountName;
        public string ClientOrderId => OriginalOrderRecordModel.ClientOrderId;
        public long TicketNo => OriginalOrderRecordModel.TicketNo;
        public string Symbol => OriginalOrderRecordModel.Symbol;
        public double EntryPrice => OriginalOrderRecordModel.EntryPrice;
        public double StopPrice => OriginalOrderRecordModel.StopPrice;
        public string Route => OriginalOrderRecordModel.Route;
        public int EntryShares => OriginalOrderRecordModel.EntryShares;
        public int RemainShares => OriginalOrderRecordModel.RemainShares;
        public int FilledShares => OriginalOrderRecordModel.FilledShares;
        public bool IsHidden => OriginalOrderRecordModel.IsHidden;
        public DateTime GenerateTime => OriginalOrderRecordModel.GenerateTime;
        public DateTime LastUpdateTime => OriginalOrderRecordModel.LastUpdateTime;
        public EquityOrderSide Side => OriginalOrderRecordModel.Side;
        public EquityOrderType Type => OriginalOrderRecordModel.Type;
        public EquityTimeInForce TimeInForce => OriginalOrderRecordModel.TimeInForce;
        public OrderStatus Status => OriginalOrderRecordModel.Status;
        public string CancelStatus => OriginalOrderRecordModel.CancelStatus;

        public void Dispose()
        {
            _subscription?.Dispose();
        }

    }
}
