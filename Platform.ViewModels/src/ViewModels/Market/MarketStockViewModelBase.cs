using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;

using DynamicData;
using DynamicData.Binding;

using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Models;
using DradaLix.Platform.Shared.Interfaces;

using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Market
{
    /// <summary>
    /// The base of a market widget that watches its symbol's stock processor (subscribed through
    /// the market's stock manager for the widget's data types) until the symbol changes or the
    /// widget closes.
    /// </summary>
    public abstract class MarketStockViewModelBase<TSettings, TRequestsService, TStockProcessor, TSubscriptionDataType> : StockViewModelBase<TSettings>
        where TSettings : class, new()
        where TRequestsService : IMarketRequestsService<TSubscriptionDataType>
        where TStockProcessor : class, IStockProcessor<TSubscriptionDataType>, IInitializable, new()
    {
        #region Fields

        private readonly MarketStockManager<TRequestsService, TStockProcessor, TSubscriptionDataType> _marketStockManager;

        private readonly TSubscriptionDataType _dataType;

        #endregion

        #region Constructors

        protected MarketStockViewModelBase(MarketStockManager<TRequestsService, TStockProcessor, TSubscriptionDataType> marketStockManager, TSubscriptionDataType dataType)
        {
            _marketStockManager = marketStockManager;
            _dataType = dataType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The market data of the widget's symbol, null before a symbol is set.
        /// </summary>
        [Reactive]
        public TStockProcessor StockProcessor { get; private set; }

        #endregion

        #region Methods

        public override void Dispose()
        {
            UnsubscribeStock(Stock);

            base.Dispose();
        }

        /// <summary>
        /// Watches the new symbol's market data instead of the previous symbol's.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            UnsubscribeStock(previous);

            StockProcessor = _marketStockManager.Subscribe(this, current, _dataType);
        }

        /// <summary>
        /// One side of the stock processor's book, sorted by the comparer, for the grid on the UI
        /// thread.
        /// </summary>
        protected ReadOnlyObservableCollection<TRecord> BindBookSide<TRecord>(Func<TStockProcessor, IObservableCache<TRecord, int>> bookSide, SortExpressionComparer<TRecord> comparer)
        {
            Subscriptions.Add(this.WhenAnyValue(x => x.StockProcessor)
                                  .Select(stockProcessor => stockProcessor == null ? Observable.Never<IChangeSet<TRecord, int>>() : bookSide(stockProcessor).Connect())
                                  .Switch()
                                  .Sort(comparer)
                                  .ObserveOn(RxApp.MainThreadScheduler)
                                  .Bind(out ReadOnlyObservableCollection<TRecord> records)
                                  .Subscribe());

            return records;
        }

        private void UnsubscribeStock(StockInfo stock)
        {
            if (!string.IsNullOrEmpty(stock.Symbol))
            {
                _marketStockManager.Unsubscribe(this, stock, _dataType);
            }
        }

        #endregion
    }
}
