/*
 * Wraps an equity account record as a read-only row for an admin panel and throttles its change
 * notifications. Any change reported by the record, its trading statistic, its general info or its
 * risk info pushes the names of every get-only property declared here into a subject. The subject
 * is buffered in 500 ms windows and moved to the UI scheduler, and each distinct name is raised
 * once. Values are read live from the wrapped record when a binding asks, so the only values held
 * here are the account name and group taken at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Platform.Equity.Models.AccountInformation;
using ReactiveUI;

namespace DradaLix.Platform.Equity.Models.Proxy
{
    public class AdminPanelRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Length in milliseconds of each buffer window; at most one burst of PropertyChanged
        /// events is raised per window.
        /// </summary>
        private const int AdminPanelRecordUpdateTick = 500;

        public readonly EquityAccountInfoRecordModel AccountInfoRecord;
        /// <summary>
        /// Names of the public get-only properties declared on this class itself: 24 names,
        /// AccountName and Group included. ReactiveObject's own properties are left out by the
        /// DeclaringType test, and a property given a setter would drop out of the list and get no
        /// throttled notification.
        /// </summary>
        private static readonly List<string> Properties;

        static AdminPanelRecordProxy()
        {
            Properties = typeof(AdminPanelRecordProxy).GetProperties().ToList()
                .Where(prop => !prop.CanWrite && prop.DeclaringType == typeof(AdminPanelRecordProxy))
                .Select(prop => prop.Name)
                .ToList();
        }

        /// <summary>
        /// Any change of the record, of its totals, statistic, general info or risk limits stages
        /// every figure; the staged names are raised together once per tick on the UI thread.
        /// </summary>
        public AdminPanelRecordProxy(EquityAccountInfoRecordModel accountInfoRecord)
        {
            AccountInfoRecord = accountInfoRecord;
            AccountName = accountInfoRecord.AccountName;
            // Captured once: AccountName and Group keep their construction-time values even though
            // their names are raised with the rest.
            Group = accountInfoRecord.AccountInfoGeneral.GroupId.ToString();
            _propertiesChanged = new Subject<string>();

            // The subject must exist before the merged subscription starts pushing into it.
            // WhenAnyObservable follows the record's AccountInfoGeneral and RiskInfo properties,
            // so a replacement object's Changed stream is picked up when the record reports the
            // replacement.
            _disposable = new CompositeDisposable(
                _propertiesChanged.Buffer(TimeSpan.FromMilliseconds(AdminPanelRecordUpdateTick))
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Subscribe(RaisePropertiesChanged),
                Observable.Merge(accountInfoRecord.Changed,
                                 accountInfoRecord.TradingStatistic.Changed,
                                 accountInfoRecord.WhenAnyObservable(record => record.AccountInfoGeneral.Changed, record => record.RiskInfo.Changed))
                          .Subscribe(_ => Properties.ForEach(_propertiesChanged.OnNext)));
        }

        public string AccountName { get; }
        public string Group { get; }
        public double TotalPnl => AccountInfoRecord.TotalPnl;
        public double AvailableBp => AccountInfoRecord.AvailableBp;
        public double CurrentEquity => AccountInfoRecord.CurrentEquity;
        public double TotalPnlPrint => AccountInfoRecord.TotalPnlPrint;
        public bool IsConnected => AccountInfoRecord.IsConnected;
        public bool IsLocked => AccountInfoRecord.AccountInfoGeneral.IsLocked;
        public bool IsEnabled => AccountInfoRecord.AccountInfoGeneral.IsEnabled;
        public double Close1Day => AccountInfoRecord.TradingStatistic.Close1Day;
        public double Close30Days => AccountInfoRecord.TradingStatistic.Close30Days;
        public double MonthlyClose => AccountInfoRecord.TradingStatistic.MonthlyClose;
        public double OpenPnl => AccountInfoRecord.TradingStatistic.OpenPnl;
        public double Commissions1Day => AccountInfoRecord.TradingStatistic.Commissions1Day;
        public double Commissions30Days => AccountInfoRecord.TradingStatistic.Commissions30Days;
        public double UsedBp => AccountInfoRecord.UsedBP;
        public double PendBp => AccountInfoRecord.TradingStatistic.PendBp;
        public int ExecutedTicketsAtDay => AccountInfoRecord.TradingStatistic.ExecutedTicketsAtDay;
        public int ExecutedSharesAtDay => AccountInfoRecord.TradingStatistic.ExecutedSharesAtDay;
        public double Balance => AccountInfoRecord.TradingStatistic.Balance;
        public double AvailableBalance => AccountInfoRecord.AvblBalance;
        public double OpenPnlPrint => AccountInfoRecord.TradingStatistic.OpenPnlPrint;
        public double MaxBp => AccountInfoRecord.MaxBP;
        public double AutoClose => AccountInfoRecord.RiskInfo.AutoClose;

        private readonly Subject<string> _propertiesChanged;
        private readonly IDisposable _disposable;

        public void Dispose()
        {
            // Completing the subject ends the buffered stream before both subscriptions are
            // disposed.
            _propertiesChanged.OnCompleted();
            _disposable?.Dispose();
        }

        private void RaisePropertiesChanged(IList<string> properties)
        {
            // Buffer emits a list every window even when nothing changed, so idle windows arrive
            // empty and are dropped here.
            if(properties.Count == 0) return;

            // One change pushes 24 names; three changes inside one window give a buffer of 72, and
            // Distinct cuts it back to 24 raised events.
            foreach (var property in properties.Distinct())
            {
                this.RaisePropertyChanged(property);
            }
        }
    }
}
