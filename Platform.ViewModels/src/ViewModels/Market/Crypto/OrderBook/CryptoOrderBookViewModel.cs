using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

using DynamicData.Binding;

using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.MarketData.OrderBook;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Managers;
using Platform.Shared.Messages;
using Platform.Shared.Settings.CryptoMarket;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.FastOrderView;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderBookOrderEntry;

using ReactiveUI;

namespace Platform.ViewModels.ViewModels.Market.Crypto.OrderBook
{
    /// <summary>
    /// The crypto order book widget. Its symbol's book comes from the order book cache of the
    /// symbol's CryptoStockProcessor (subscribed through CryptoMarketStockManager, which asks the
    /// market requests service for the symbol); a click on a row's price or size fills the
    /// order-entry strip, a double-click opens the fast order pop-up.
    /// </summary>
    [Export(typeof(ICryptoOrderBookViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderBookViewModel : MarketStockViewModelBase<CryptoOrderBookSettingsModel, CryptoMarketRequestsService, CryptoStockProcessor, CryptoSubscriptionDataType>, ICryptoOrderBookViewModel
    {
        #region Fields

        /// <summary>
        /// Every kind of crypto market data (book, updates, prints, quotes).
        /// </summary>
        internal const CryptoSubscriptionDataType AllData = (CryptoSubscriptionDataType)15;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public CryptoOrderBookViewModel(CryptoMarketStockManager marketStockManager, CryptoOrderExecutionComponent orderExecutionComponent)
            : base(marketStockManager, AllData)
        {
            OrderExecutionComponent = orderExecutionComponent;

            BidRecords = BindBookSide(stockProcessor => stockProcessor.OrderBookCache.BidRecords, SortExpressionComparer<CryptoOrderBookRecordModel>.Descending(record => record.Price));
            AskRecords = BindBookSide(stockProcessor => stockProcessor.OrderBookCache.AskRecords, SortExpressionComparer<CryptoOrderBookRecordModel>.Ascending(record => record.Price));
        }

        #endregion

        #region Properties

        private CryptoOrderExecutionComponent OrderExecutionComponent { get; }

        public override TradingType TradingType => TradingType.Crypto;

        public IOrderBookOrderExecutionComponent OrderBookOrderExecutionComponent => OrderExecutionComponent;

        public ReadOnlyObservableCollection<CryptoOrderBookRecordModel> BidRecords { get; }

        public ReadOnlyObservableCollection<CryptoOrderBookRecordModel> AskRecords { get; }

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
            view.ViewModel.Show(entry);
        }

        public override void Dispose()
        {
            OrderExecutionComponent.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Watches the new symbol's book and makes it (with its exchange) the entry's symbol.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            base.OnStockChanged(previous, current);

            OrderExecutionComponent.ChangeStock(current);
        }
        #endregion
    }
}
