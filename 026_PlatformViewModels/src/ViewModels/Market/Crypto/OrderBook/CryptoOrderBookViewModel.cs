namespace Platform.ViewModels.ViewModels.Market.Crypto.OrderBook
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Reactive.Linq;

    using DynamicData;
    using DynamicData.Binding;

    using DradaLix.Platform.Crypto.Market;
    using DradaLix.Platform.Crypto.Models.MarketData.OrderBook;
    using DradaLix.Platform.Models;
    using DradaLix.Shared;

    using Platform.Shared.Enums;
    using Platform.Shared.Managers;
    using Platform.Shared.Messages;
    using Platform.Shared.Settings.CryptoMarket;
    using Platform.ViewModels.ViewModels.Base;
    using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;
    using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastOrderView;
    using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderBookOrderEntry;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    /// <summary>
    /// The crypto order book widget. Its symbol's book comes from the order book cache of the
    /// symbol's CryptoStockProcessor (subscribed through CryptoMarketStockManager, which asks the
    /// market requests service for the symbol); a click on a row's price or size fills the
    /// order-entry strip, a double-click opens the fast order pop-up.
    /// </summary>
    [Export(typeof(ICryptoOrderBookViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderBookViewModel : StockViewModelBase<CryptoOrderBookSettingsModel>, ICryptoOrderBookViewModel
    {
        #region Fields

        /// <summary>
        /// Every kind of crypto market data (book, updates, prints, quotes).
        /// </summary>
        internal const CryptoSubscriptionDataType AllData = (CryptoSubscriptionDataType)15;

        private readonly ReadOnlyObservableCollection<CryptoOrderBookRecordModel> _bidRecords;

        private readonly ReadOnlyObservableCollection<CryptoOrderBookRecordModel> _askRecords;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public CryptoOrderBookViewModel(CryptoMarketStockManager marketStockManager, CryptoOrderExecutionComponent orderExecutionComponent)
        {
            MarketStockManager = marketStockManager;
            OrderExecutionComponent = orderExecutionComponent;

            var orderBooks = this.WhenAnyValue(x => x.StockProcessor)
                                 .Select(stockProcessor => stockProcessor?.OrderBookCache);

            Subscriptions.Add(orderBooks.Select(orderBook => orderBook?.BidRecords.Connect() ?? Observable.Never<IChangeSet<CryptoOrderBookRecordModel, int>>())
                                        .Switch()
                                        .Sort(SortExpressionComparer<CryptoOrderBookRecordModel>.Descending(record => record.Price))
                                        .ObserveOn(RxApp.MainThreadScheduler)
                                        .Bind(out _bidRecords)
                                        .Subscribe());

            Subscriptions.Add(orderBooks.Select(orderBook => orderBook?.AskRecords.Connect() ?? Observable.Never<IChangeSet<CryptoOrderBookRecordModel, int>>())
                                        .Switch()
                                        .Sort(SortExpressionComparer<CryptoOrderBookRecordModel>.Ascending(record => record.Price))
                                        .ObserveOn(RxApp.MainThreadScheduler)
                                        .Bind(out _askRecords)
                                        .Subscribe());
        }

        #endregion

        #region Properties

        private CryptoMarketStockManager MarketStockManager { get; }

        private CryptoOrderExecutionComponent OrderExecutionComponent { get; }

        public override TradingType TradingType => TradingType.Crypto;

        /// <summary>
        /// The market data of the widget's symbol, null before a symbol is set.
        /// </summary>
        [Reactive]
        public CryptoStockProcessor StockProcessor { get; private set; }

        public IOrderBookOrderExecutionComponent OrderBookOrderExecutionComponent => OrderExecutionComponent;

        public ReadOnlyObservableCollection<CryptoOrderBookRecordModel> BidRecords => _bidRecords;

        public ReadOnlyObservableCollection<CryptoOrderBookRecordModel> AskRecords => _askRecords;

        #endregion

        #region Methods

        public void SetSharesToOrderEntry(decimal shares)
        {
            OrderExecutionComponent.Entry.Shares = shares;
        }

        public void SetPriceToOrderEntry(decimal price)
        {
            OrderExecutionComponent.Entry.Price = price;
        }

        public void ShowFastOrderEntry(FastCryptoOrderArgs args)
        {
            var records = args.Side == CryptoOrderSide.Buy ? BidRecords : AskRecords;
            if (args.Index < 0 || args.Index >= records.Count)
            {
                return;
            }

            var entry = CryptoOrderExecutionComponent.CopyEntry(OrderExecutionComponent.Entry, args.Side);
            entry.OrderType = CryptoOrderType.Limit;
            entry.Price = records[args.Index].Price;

            var view = CompositionContainerManager.Instance.GetExportedValue<IViewFor<IFastCryptoOrderEntryViewModel>>();
            ((IFastCryptoOrderEntryViewModel)view.ViewModel).Show(entry);
        }

        public override void Dispose()
        {
            UnsubscribeStock(Stock);
            OrderExecutionComponent.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Watches the new symbol's book and makes it (with its exchange) the entry's symbol.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            UnsubscribeStock(previous);

            StockProcessor = MarketStockManager.Subscribe(this, current, AllData);
            OrderExecutionComponent.ChangeStock(current);
        }

        private void UnsubscribeStock(StockInfo stock)
        {
            if (!string.IsNullOrEmpty(stock.Symbol))
            {
                MarketStockManager.Unsubscribe(this, stock, AllData);
            }
        }

        #endregion
    }
}
