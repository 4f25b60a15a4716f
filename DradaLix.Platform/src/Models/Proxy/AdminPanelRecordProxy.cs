/*
 * Wraps one account info record so that a ReactiveUI view can bind to flat, read-only properties
 * that read their values from the record. Property change notifications are not raised when the
 * record changes. Instead, batches of property names go through ProcessStagedUpdate, which raises
 * PropertyChanged once per distinct name. Dispose completes the name subject and releases the
 * optional subscription handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using DradaLix.Platform.Models.AccountInformation;
using ReactiveUI;

namespace DradaLix.Platform.Models.Proxy
{
  using System.Reactive.Disposables;
  using System.Reactive.Subjects;
  using System.Reflection;

  public class AdminPanelRecordProxy<TAccountInfoRecordModel, TPrice, TShares>: ReactiveObject, IDisposable
    where TPrice : struct
    where TShares : struct
    where TAccountInfoRecordModel : AccountInfoRecordModel<AccountInfoModel, TradingStatisticModel<TPrice, TShares>, RiskInfoModel<TPrice>, TPrice, TShares>
  {
    #region Fields
    private const int AdminPanelRecordUpdateTick = 500;

    public readonly TAccountInfoRecordModel AccountInfoRecord;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Collects the names of public properties that have no setter and are declared on this closed
    /// generic type, which includes AccountName and Group. Static fields are per constructed
    /// generic type, so each set of type arguments builds its own list once.
    /// </summary>
    private static readonly List<string> Properties = typeof(AdminPanelRecordProxy<TAccountInfoRecordModel, TPrice, TShares>).GetProperties()
      .ToList()
      .Where(prop => !prop.CanWrite && prop.DeclaringType == typeof(AdminPanelRecordProxy<TAccountInfoRecordModel, TPrice, TShares>))
      .Select(prop => prop.Name)
      .ToList();

    /// <summary>
    /// Carries property names as a stream; completing it in Dispose tells subscribers no more names
    /// will come.
    /// </summary>
    private readonly Subject<string> _propertiesChanged = new Subject<string>();
    private readonly IDisposable _disposable;

    public string AccountName { get; }
    public string Group { get; }
    /// <summary>
    /// These getters read the record on every access, so bound views see new values only after a
    /// change notification names the property.
    /// </summary>
    public TPrice TotalPnl => AccountInfoRecord.TotalPnl;
    public TPrice AvailableBp => AccountInfoRecord.AvailableBp;
    public TPrice CurrentEquity => AccountInfoRecord.CurrentEquity;
    public TPrice TotalPnlPrint => AccountInfoRecord.TotalPnlPrint;
    public bool IsConnected => AccountInfoRecord.IsConnected;
    public bool IsLocked => AccountInfoRecord.AccountInfoGeneral.IsLocked;
    public bool IsEnabled => AccountInfoRecord.AccountInfoGeneral.IsEnabled;
    public TPrice Close1Day => AccountInfoRecord.TradingStatistic.Close1Day;
    public TPrice Close30Days => AccountInfoRecord.TradingStatistic.Close30Days;
    public TPrice MonthlyClose => AccountInfoRecord.TradingStatistic.MonthlyClose;
    public TPrice OpenPnl => AccountInfoRecord.TradingStatistic.OpenPnl;
    public TPrice Commissions1Day => AccountInfoRecord.TradingStatistic.Commissions1Day;
    public TPrice Commissions30Days => AccountInfoRecord.TradingStatistic.Commissions30Days;
    public TPrice AvailableBalance => AccountInfoRecord.TradingStatistic.AvailableBalance;
    public TPrice UsedBp => AccountInfoRecord.TradingStatistic.UsedBp;
    public TPrice PendBp => AccountInfoRecord.TradingStatistic.PendBp;
    public int ExecutedTicketsAtDay => AccountInfoRecord.TradingStatistic.ExecutedTicketsAtDay;
    public TShares ExecutedSharesAtDay => AccountInfoRecord.TradingStatistic.ExecutedSharesAtDay;
    public TPrice Balance => AccountInfoRecord.TradingStatistic.Balance;
    public TPrice OpenPnlPrint => AccountInfoRecord.TradingStatistic.OpenPnlPrint;
    public TPrice MaxBp => AccountInfoRecord.RiskInfo.MaxBp;
    public TPrice AutoClose => AccountInfoRecord.RiskInfo.AutoClose;
    #endregion Properties

    #region Methods

    private void ProcessStagedUpdate(IList<string> properties)
    {
      // An empty batch raises nothing.
      if (properties.Count == 0) {
        return;
      }

      // Repeated names collapse, so a batch of OpenPnl, OpenPnl and Balance raises two
      // notifications.
      foreach (var p in properties.Distinct())
      {
        this.RaisePropertyChanged(p);
      }
    }

    public void Dispose()
    {
      _propertiesChanged.OnCompleted();
      // The null check lets Dispose run when no handle was assigned.
      _disposable?.Dispose();
    }
    #endregion Methods
  }
}
