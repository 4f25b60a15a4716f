using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;

using DynamicData;

using DradaLix.Platform.Equity.Enums;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.MarketData.TimeAndSale;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Settings.Market;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale
{
    /// <summary>
    /// The tape of a time and sales widget: the time and sale records of its symbol's
    /// EquityStockProcessor (subscribed through EquityMarketStockManager), newest first, filtered
    /// by the settings' record type.
    /// </summary>
    public abstract class TimeAndSaleViewModelBase : MarketStockViewModelBase<TimeAndSaleWidgetSettingsModel, IEquityMarketRequestsService, EquityStockProcessor, EquitySubscriptionDataType>, ITimeAndSaleViewModelBase
    {
        #region Fields

        private readonly ReadOnlyObservableCollection<EquityTimeAndSaleRecordModel> _records;

        #endregion

        #region Constructors

        protected TimeAndSaleViewModelBase(EquityMarketStockManager marketStockManager)
            : base(marketStockManager, EquitySubscriptionDataType.Print)
        {
            var filter = this.WhenAnyValue(x => x.FilterType)
                             .Select(filterType => new Func<EquityTimeAndSaleRecordModel, bool>(record => IsShown(record, filterType)));

            Subscriptions.Add(this.WhenAnyValue(x => x.StockProcessor)
                                  .Select(stockProcessor => stockProcessor == null
                                                                ? Observable.Never<IChangeSet<EquityTimeAndSaleRecordModel>>()
                                                                : GetRecords(stockProcessor).Connect())
                                  .Switch()
                                  .Filter(filter)
                                  .Reverse()
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Bind(out _records)
                                  .Subscribe());
        }

        #endregion

        #region Properties

        public override TradingType TradingType => TradingType.Equity;

        /// <summary>
        /// The record type shown (the settings' FilterType).
        /// </summary>
        [Reactive]
        public TimeAndSaleRecordType FilterType { get; private set; }

        public ReadOnlyObservableCollection<EquityTimeAndSaleRecordModel> Records => _records;

        #endregion

        #region Methods

        public void SetFilterType(TimeAndSaleRecordType filterType)
        {
            Settings.FilterType = filterType;
            FilterType = filterType;
        }

        /// <summary>
        /// The tape of the symbol the widget shows (regular or Plus).
        /// </summary>
        protected abstract IObservableList<EquityTimeAndSaleRecordModel> GetRecords(EquityStockProcessor stockProcessor);

        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            base.OnStockChanged(previous, current);

            Settings.Stock = current.Symbol;
        }

        /// <summary>
        /// A saved layout reopens the widget on its symbol and record type.
        /// </summary>
        protected override void OnSettingsImported()
        {
            FilterType = Settings.FilterType;
            ChangeSymbol(Settings.Stock);
        }

        /// <summary>
        /// A row is shown when the filter is empty or has the row's type (BboBid and BboAsk are
        /// the quotes).
        /// </summary>
        private static bool IsShown(EquityTimeAndSaleRecordModel record, TimeAndSaleRecordType filterType)
        {
            return filterType == TimeAndSaleRecordType.None || (filterType & record.RecordType) != 0;
        }
        #endregion
    }
}
