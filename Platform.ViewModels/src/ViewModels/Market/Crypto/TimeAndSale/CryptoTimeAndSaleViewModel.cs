using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Reactive.Linq;

using DynamicData;

using DradaLix.Platform.Crypto.Enums;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.MarketData.TimeAndSale;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Settings.CryptoMarket;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Market.Crypto.TimeAndSale
{
    /// <summary>
    /// The crypto time and sales widget: the time and sale records of its symbol's
    /// CryptoStockProcessor (subscribed through CryptoMarketStockManager), newest first, filtered
    /// by the settings' record type.
    /// </summary>
    [Export(typeof(ICryptoTimeAndSaleViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoTimeAndSaleViewModel : MarketStockViewModelBase<CryptoTimeAndSaleSettingsModel, CryptoMarketRequestsService, CryptoStockProcessor, CryptoSubscriptionDataType>, ICryptoTimeAndSaleViewModel
    {
        #region Fields

        private readonly ReadOnlyObservableCollection<CryptoTimeAndSaleRecordModel> _items;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public CryptoTimeAndSaleViewModel(CryptoMarketStockManager marketStockManager)
            : base(marketStockManager, CryptoOrderBookViewModel.AllData)
        {
            FilterType = Settings.FilterType;

            var filter = this.WhenAnyValue(x => x.FilterType)
                             .Select(filterType => new Func<CryptoTimeAndSaleRecordModel, bool>(record => IsShown(record, filterType)));

            Subscriptions.Add(this.WhenAnyValue(x => x.StockProcessor)
                                  .Select(stockProcessor => stockProcessor == null
                                                                ? Observable.Never<IChangeSet<CryptoTimeAndSaleRecordModel>>()
                                                                : stockProcessor.TimeAndSaleCache.TnSRecords.Connect())
                                  .Switch()
                                  .Filter(filter)
                                  .Reverse()
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Bind(out _items)
                                  .Subscribe());
        }

        #endregion

        #region Properties

        public override TradingType TradingType => TradingType.Crypto;

        /// <summary>
        /// The record type shown (the settings' FilterType).
        /// </summary>
        [Reactive]
        public CryptoTnSType FilterType { get; private set; }

        public ReadOnlyObservableCollection<CryptoTimeAndSaleRecordModel> Items => _items;

        #endregion

        #region Methods

        public void SetFilterType(CryptoTnSType filterType)
        {
            Settings.FilterType = filterType;
            FilterType = filterType;
        }

        protected override void OnSettingsImported()
        {
            FilterType = Settings.FilterType;
        }

        /// <summary>
        /// Quotes are the BboBid and BboAsk rows, trades the others. A filter that holds the quote
        /// kinds (Quote or All) shows quotes; one that is only the quote kinds (Quote) shows no
        /// trades; None shows both.
        /// </summary>
        private static bool IsShown(CryptoTimeAndSaleRecordModel record, CryptoTnSType filterType)
        {
            const CryptoTnSType quotes = CryptoTnSType.BboBid | CryptoTnSType.BboAsk;
            var isQuote = record.TnSType == CryptoTnSType.BboBid || record.TnSType == CryptoTnSType.BboAsk;

            if (filterType == CryptoTnSType.None)
            {
                return true;
            }

            return isQuote ? filterType.HasFlag(quotes) : filterType != quotes;
        }
        #endregion
    }
}
