/*
 * Presents the combined risk of all records in a cache keyed by string as one row; net shares,
 * side, Open and TotalPl are summed over the cache on each read. Per-item changes are batched for
 * 500 ms and forwarded on the UI thread. Whenever the item count changes, the item subscriptions
 * are rebuilt and the aggregate properties are raised.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;
using ReactiveUI;

namespace DradaLix.Platform.Equity.Models.Proxy
{
    public class RiskPerSymbolRecordProxy : ReactiveObject, IDisposable
    {
        private const int RiskPerSymbolUpdateTick = 500;
        private IDisposable _subscription;
        private IDisposable _countSubscription;
        private readonly IObservableCache<EquityRiskPerSymbolRecordModel, string> Records;

        public RiskPerSymbolRecordProxy(IObservableCache<EquityRiskPerSymbolRecordModel, string> riskPerSymbolRecord)
        {
            Records = riskPerSymbolRecord;
            // Symbol comes from the first item, so the cache must hold at least one record when
            // the proxy is built; FirstOrDefault on an empty cache returns null.
            Symbol = riskPerSymbolRecord.Items.FirstOrDefault().Symbol;
            SubscribeRecords();
            _countSubscription = Records.CountChanged.Subscribe(_ =>
            {
                SubscribeRecords();
                this.RaisePropertyChanged(nameof(Shares));
                this.RaisePropertyChanged(nameof(Side));
                this.RaisePropertyChanged(nameof(Open));
                this.RaisePropertyChanged(nameof(TotalPl));
            });
        }

        private void SubscribeRecords()
        {
            // Disposes the previous set of item subscriptions first, so a rebuild after a count
            // change leaves no duplicate forwarding for items that stayed.
            _subscription?.Dispose();
            var composite = new CompositeDisposable();
            foreach (var item in Records.Items)
            {
                composite.Add(item
                    .Changed
                    .Buffer(TimeSpan.FromMilliseconds(RiskPerSymbolUpdateTick))
                    .Where(changes => changes.Count != 0)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(changes =>
                    {
                        foreach (var changeName in changes.Select(change => change.PropertyName).Distinct())
                        {
                            this.RaisePropertyChanged(changeName);
                        }
                        // Side is raised on every batch because it depends on the shares of all
                        // items, not on any single property name.
                        this.RaisePropertyChanged(nameof(Side));
                    }));
            }

            _subscription = composite;
        }

        public string Symbol { get; }
        /// <summary>
        /// Buy records add their shares and all other sides subtract theirs. Example: Buy 300 and
        /// Sell 500 give NetShares -200, Shares 200 and Side Sell; a net of zero counts as Buy.
        /// </summary>
        public int NetShares => Records.Items.Sum(x => x.Side == EquityOrderSide.Buy ? x.Shares : -x.Shares);
        public int Shares => Math.Abs(NetShares);

        public EquityOrderSide Side =>
            NetShares >= 0 ? EquityOrderSide.Buy : EquityOrderSide.Sell;

        public double Open => Records.Items.Sum(x => x.Open);
        public double TotalPl => Records.Items.Sum(x => x.TotalPl);

        /// <summary>
        /// Disposes both the item subscriptions and the count subscription; the cache itself is
        /// left alone.
        /// </summary>
        public void Dispose()
        {
            _subscription?.Dispose();
            _countSubscription?.Dispose();
        }
    }
}
