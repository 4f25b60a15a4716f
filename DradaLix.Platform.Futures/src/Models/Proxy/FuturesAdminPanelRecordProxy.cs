/*
 * Exposes one trading account's figures to an admin panel as read-only properties that read
 * through to the wrapped record, its trading statistic and its general info. Any change on the
 * record, its statistic, its general info or its risk info pushes every name in the static
 * property list into a subject. The subject is buffered per tick and delivered on the UI thread,
 * where each staged name is raised once. Dispose completes the subject and then releases both
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Platform.Futures.Models.AccountInformation;
using ReactiveUI;

namespace DradaLix.Platform.Futures.Models.Proxy
{
    public class FuturesAdminPanelRecordProxy : ReactiveObject, IDisposable
    {
        /// <summary>
        /// Width of the buffer window: all changes that land inside one window collapse into a
        /// single batch of notifications.
        /// </summary>
        private const int AdminPanelRecordUpdateTick = 500; //Milliseconds
        /// <summary>
        /// Holds the names of the get-only properties declared on this type, which includes
        /// AccountName and Group because get-only auto-properties have no setter; inherited
        /// ReactiveObject properties are excluded by the DeclaringType check.
        /// </summary>
        private static readonly List<string> Properties;
        /// <summary>
        /// Staging stream for property names; it is fed from any thread by the change subscription
        /// and drained only through the buffered UI-thread subscription.
        /// </summary>
        private readonly Subject<string> _propertiesChanged = new Subject<string>();
        private readonly IDisposable _disposable;
        public readonly FuturesAccountInfoRecordModel AccountInfoRecord;

        static FuturesAdminPanelRecordProxy()
        {
            // Runs once per type, so the reflection cost is paid once and the list is shared by
            // all instances.
            Properties = typeof(FuturesAdminPanelRecordProxy).GetProperties()
                .ToList()
                .Where(prop => !prop.CanWrite && prop.DeclaringType == typeof(FuturesAdminPanelRecordProxy))
                .Select(prop => prop.Name).ToList();
        }

        /// <summary>
        /// Any change of the record, of its totals, statistic, general info or risk limits stages
        /// every figure; the staged names are raised together once per tick on the UI thread.
        /// </summary>
        public FuturesAdminPanelRecordProxy(FuturesAccountInfoRecordModel accountInfoRecord)
        {
            AccountInfoRecord = accountInfoRecord;
            // AccountName and Group are copied once here, so their values never refresh, although
            // their names are still raised on every batch.
            AccountName = accountInfoRecord.AccountName;
            Group = accountInfoRecord.AccountInfoGeneral.GroupId.ToString();

            // The composite owns both subscriptions so that a single Dispose tears them down
            // together.
            _disposable = new CompositeDisposable(
                _propertiesChanged.Buffer(TimeSpan.FromMilliseconds(AdminPanelRecordUpdateTick))
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Subscribe(RaisePropertyChanged),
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

        public void Dispose()
        {
            // Completing the subject ends the staging stream before the subscriptions are
            // disposed; OnNext calls made on a completed subject are ignored.
            _propertiesChanged.OnCompleted();
            _disposable?.Dispose();
        }

        private void RaisePropertyChanged(IList<string> properties)
        {
            // The buffer emits a list every tick even when nothing changed, so empty batches are
            // dropped here.
            if (properties.Count == 0)
                return;

            // Each source change queues the whole name list, so three changes in one tick put
            // every name in the batch three times; Distinct raises each name once.
            foreach (var property in properties.Distinct())
                this.RaisePropertyChanged(property);
        }
    }
}
