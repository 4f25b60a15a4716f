/*
 * Wraps a position record in a read-only view that reads its figures live from the record, except
 * account and symbol, which are copied once at construction. The record's change notifications are
 * gathered in 500 ms batches, reduced to distinct property names and raised again on the main
 * thread under the same names. Bound views therefore refresh at most once per property per batch.
 * Disposing ends the forwarding.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI;

namespace DradaLix.Platform.Crypto.Models.Proxy
{
    // ReSharper disable ExplicitCallerInfoArgument
    public class CryptoPositionRecordProxy : ReactiveObject, IDisposable
    {
        private const int PositionUpdateTick = 500;
        private readonly IDisposable _subscription;

        public readonly CryptoPositionRecordModel OriginalPositionRecord;

        public CryptoPositionRecordProxy(CryptoPositionRecordModel originalPositionRecord)
        {
            OriginalPositionRecord = originalPositionRecord;

            AccountName = originalPositionRecord.AccountName;
            Symbol = originalPositionRecord.Symbol;

            // Buffer emits every window even when nothing changed, hence the empty-batch filter. A
            // record changing Price three times in one window yields a single Price notification.
            _subscription = OriginalPositionRecord.Changed
                .Buffer(TimeSpan.FromMilliseconds(PositionUpdateTick))
                .Where(changes => changes.Count > 0)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(changes =>
                {
                    foreach (var changeName in changes
                        .Select(change => change.PropertyName)
                        .Distinct())
                    {
                        // The record's property name is raised unchanged, which matches the
                        // forwarding getter of the same name on this proxy.
                        this.RaisePropertyChanged(changeName);
                    }
                });
        }

        /// <summary>
        /// These are snapshots taken in the constructor, so a later change on the record raises a
        /// notification here but leaves the value unchanged.
        /// </summary>
        public string AccountName { get; }
        public string Symbol { get; }

        public decimal Price => OriginalPositionRecord.Price;
        public decimal Shares => OriginalPositionRecord.Shares;
        public CryptoOrderSide Side => OriginalPositionRecord.Side;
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

        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
    // ReSharper restore ExplicitCallerInfoArgument
}
