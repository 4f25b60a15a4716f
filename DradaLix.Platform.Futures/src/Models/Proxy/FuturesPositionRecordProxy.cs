/*
 * Presents a position record to the UI through read-only properties. AccountName and Symbol are
 * copied once, and every other value is read live from the source. The source's change
 * notifications are batched in 500 ms windows and empty windows are skipped. The rest is moved
 * onto the main thread and re-raised once per distinct property name. Dispose ends the
 * subscription.
 */
using DradaLix.Platform.Futures.Models.ExecutionData;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace DradaLix.Platform.Futures.Models.Proxy
{
    public class FuturesPositionRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Batch window in milliseconds; displayed values can trail the source by up to this long.
        /// </summary>
        private const int PositionUpdateTick = 500;

        public readonly FuturesPositionRecordModel OriginalPositionRecord;
        private readonly IDisposable _subscription;

        public FuturesPositionRecordProxy(FuturesPositionRecordModel originalPositionRecord)
        {
            OriginalPositionRecord = originalPositionRecord;
            // Captured at construction. A later AccountName or Symbol change on the source is
            // re-raised here, but these getters still return the captured values.
            AccountName = originalPositionRecord.AccountName;
            Symbol = originalPositionRecord.Symbol;

            // Buffer emits even for empty windows, hence the Where filter before switching to the
            // main-thread scheduler.
            _subscription = OriginalPositionRecord.Changed
                .Buffer(TimeSpan.FromMilliseconds(PositionUpdateTick))
                .Where(changes => changes.Count > 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    // One notification per distinct name per window; for example, repeated Shares
                    // changes within 500 ms give a single Shares notification.
                    foreach (var propertyName in changes.Select(change => change.PropertyName).Distinct())
                        this.RaisePropertyChanged(propertyName);
                });
        }
        public string AccountName { get; }
        public string Symbol { get; }
        public decimal Price => OriginalPositionRecord.Price;
        public decimal Shares => OriginalPositionRecord.Shares;
        public DradaLix.Shared.CryptoOrderSide Side => OriginalPositionRecord.Side;
        public decimal Bp => OriginalPositionRecord.Bp;
        public decimal Close => OriginalPositionRecord.Close;
        public decimal Commission => OriginalPositionRecord.Commission;
        public decimal Open => OriginalPositionRecord.Open;
        public decimal Pls => OriginalPositionRecord.Pls;
        public decimal TotalPl => OriginalPositionRecord.TotalPl;
        public decimal TopOfBook => OriginalPositionRecord.TopOfBook;
        public decimal OpenPrint => OriginalPositionRecord.OpenPrint;
        public decimal PlsPrint => OriginalPositionRecord.PlsPrint;
        public decimal TotalPlPrint => OriginalPositionRecord.TotalPlPrint;
        public decimal Last => OriginalPositionRecord.Last;
        /// <summary>
        /// Ends the subscription so the source's Changed stream stops driving this proxy.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
}
