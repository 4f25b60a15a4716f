/*
 * Wraps an account info record for an admin panel and exposes read-only figures that read through
 * to the record and to its TradingStatistic, AccountInfoGeneral and RiskInfo parts. Because the
 * figures are computed, a change notice does not say which of them moved, so every figure name is
 * queued into a subject. That queue is buffered and flushed on the UI thread, where each name is
 * raised once. Dispose completes the subject and drops both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;

namespace DradaLix.Platform.Crypto.Models.Proxy
{
    public class CryptoAdminPanelRecordProxy : ReactiveObject, IDisposable
    {
        private const int AdminPanelRecordUpdateTick = 500;

        /// <summary>
        /// Built once by reflection, this list holds every public property without a setter that
        /// this class declares. The DeclaringType check leaves out ReactiveObject's own properties.
        /// A new figure is refreshed only if it is a getter-only property declared here.
        /// </summary>
        private static readonly List<string> Properties = typeof(CryptoAdminPanelRecordProxy).GetProperties()
            .ToList()
            .Where(prop => !prop.CanWrite && prop.DeclaringType == typeof(CryptoAdminPanelRecordProxy))
            .Select(prop => prop.Name)
            .ToList();
        public readonly Crypto.Models.AccountInformation.CryptoAccountInfoRecordModel AccountInfoRecord;

        /// <summary>
        /// Collects the names of figures that are due for a refresh until the next 500 ms buffer
        /// flush.
        /// </summary>
        private readonly Subject<string> _propertiesChanged;
        private readonly IDisposable _disposable;

        /// <summary>
        /// Any change of the record, of its totals, statistic, general info or risk limits stages
        /// every figure; the staged names are raised together once per tick on the UI thread.
        /// </summary>
        public CryptoAdminPanelRecordProxy(Crypto.Models.AccountInformation.CryptoAccountInfoRecordModel accountInfoRecord)
        {
            AccountInfoRecord = accountInfoRecord;
            // AccountName and Group are copied once at construction. Raising their names later
            // re-reads these stored copies, not the record.
            AccountName = accountInfoRecord.AccountName;
            Group = accountInfoRecord.AccountInfoGeneral.GroupId.ToString();
            _propertiesChanged = new Subject<string>();

            // Buffer emits a list on every tick even when nothing changed, which
            // OnPropertiesChanged filters. WhenAnyObservable follows the AccountInfoGeneral and
            // RiskInfo properties, so if either part is replaced, the new part's changes are
            // picked up.
            _disposable = new CompositeDisposable(
                _propertiesChanged.Buffer(TimeSpan.FromMilliseconds(AdminPanelRecordUpdateTick))
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Subscribe(OnPropertiesChanged),
                Observable.Merge(accountInfoRecord.Changed,
                                 accountInfoRecord.TradingStatistic.Changed,
                                 accountInfoRecord.WhenAnyObservable(record => record.AccountInfoGeneral.Changed, record => record.RiskInfo.Changed))
                          .Subscribe(_ => Properties.ForEach(_propertiesChanged.OnNext)));
        }

        public string AccountName { get; }

        public string Group { get; }

        public decimal TotalPnl => AccountInfoRecord.TotalPnl;

        public decimal AvailableBp => AccountInfoRecord.AvailableBp;

        public decimal CurrentEquity => AccountInfoRecord.CurrentEquity;

        public decimal TotalPnlPrint => AccountInfoRecord.TotalPnlPrint;

        public bool IsConnected => AccountInfoRecord.IsConnected;

        public bool IsLocked => AccountInfoRecord.AccountInfoGeneral.IsLocked;

        public bool IsEnabled => AccountInfoRecord.AccountInfoGeneral.IsEnabled;

        public decimal Close1Day => AccountInfoRecord.TradingStatistic.Close1Day;

        public decimal Close30Days => AccountInfoRecord.TradingStatistic.Close30Days;

        public decimal MonthlyClose => AccountInfoRecord.TradingStatistic.MonthlyClose;

        public decimal OpenPnl => AccountInfoRecord.TradingStatistic.OpenPnl;

        public decimal Commissions1Day => AccountInfoRecord.TradingStatistic.Commissions1Day;

        public decimal Commissions30Days => AccountInfoRecord.TradingStatistic.Commissions30Days;

        public decimal UsedBp => AccountInfoRecord.UsedBP;

        public decimal PendBp => AccountInfoRecord.TradingStatistic.PendBp;

        public int ExecutedTicketsAtDay => AccountInfoRecord.TradingStatistic.ExecutedTicketsAtDay;

        public decimal ExecutedSharesAtDay => AccountInfoRecord.TradingStatistic.ExecutedSharesAtDay;

        public decimal Balance => AccountInfoRecord.TradingStatistic.Balance;

        public decimal AvailableBalance => AccountInfoRecord.AvblBalance;

        public decimal OpenPnlPrint => AccountInfoRecord.TradingStatistic.OpenPnlPrint;

        public decimal MaxBp => AccountInfoRecord.MaxBP;

        /// <summary>
        /// The subject is completed before the subscriptions are disposed, so the buffered stream
        /// ends before it is torn down.
        /// </summary>
        public void Dispose()
        {
            _propertiesChanged.OnCompleted();

            _disposable?.Dispose();
        }

        /// <summary>
        /// Every change notice queues every name, so two notices within one tick queue each name
        /// twice. Distinct cuts that back to a single PropertyChanged per figure.
        /// </summary>
        private void OnPropertiesChanged(IList<string> properties)
        {
            // Skips the empty lists that Buffer emits on ticks with no change.
            if (properties.Count == 0)
                return;

            foreach (var property in properties.Distinct())
                this.RaisePropertyChanged(property);
        }
    }
}
