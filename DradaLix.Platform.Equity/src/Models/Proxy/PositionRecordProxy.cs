/*
 * Wraps a position record for display, forwarding its property changes in 500 ms batches on the UI
 * thread, with each distinct name raised once per batch. Most properties read the wrapped record
 * live; AccountName and Symbol are copied once at construction.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI;

namespace DradaLix.Platform.Equity.Models.Proxy
{
    public class PositionRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Window length in milliseconds for batching position changes.
        /// </summary>
        private const int PositionUpdateTick = 500;
        private readonly IDisposable _subscription;
        public readonly EquityPositionRecordModel PositionRecord;

        public PositionRecordProxy(EquityPositionRecordModel positionRecord)
        {
            PositionRecord = positionRecord;
            // Copied here rather than read live: a later change to these on the record is still
            // forwarded by name, but these getters keep returning the constructor values.
            AccountName = positionRecord.AccountName;
            Symbol = positionRecord.Symbol;
            // Empty windows are filtered out because Buffer emits a list for every window. A
            // record property name with no matching getter here is still raised on this proxy,
            // with nothing to bind to it.
            _subscription = positionRecord.Changed
                .Buffer(TimeSpan.FromMilliseconds(PositionUpdateTick))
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

        public string AccountName { get; }
        public string Symbol { get; }

        /// <summary>
        /// Pass-through getters: each value is whatever the record holds when a binding reads it
        /// after a forwarded notification.
        /// </summary>
        public double Price
        {
            get { return PositionRecord.Price; }
        }

        public int Shares
        {
            get { return PositionRecord.Shares; }
        }

        public EquityOrderSide Side
        {
            get { return PositionRecord.Side; }
        }

        public double Bp
        {
            get { return PositionRecord.Bp; }
        }

        public double Close
        {
            get { return PositionRecord.Close; }
        }

        public double Commission
        {
            get { return PositionRecord.Commission; }
        }

        public double Open
        {
            get { return PositionRecord.Open; }
        }

        public double Pls
        {
            get { return PositionRecord.Pls; }
        }

        public double TotalPl
        {
            get { return PositionRecord.TotalPl; }
        }

        public double TopOfBook
        {
            get { return PositionRecord.TopOfBook; }
        }

        public double OpenPrint
        {
            get { return PositionRecord.OpenPrint; }
        }

        public double PlsPrint
        {
            get { return PositionRecord.PlsPrint; }
        }

        public double TotalPlPrint
        {
            get { return PositionRecord.TotalPlPrint; }
        }

        public double Last
        {
            get { return PositionRecord.Last; }
        }

        /// <summary>
        /// Ends the forwarding; the wrapped record is left as it is.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
        }
    }
}
