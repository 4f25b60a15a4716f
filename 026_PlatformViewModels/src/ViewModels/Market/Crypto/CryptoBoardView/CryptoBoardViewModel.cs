namespace Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reactive.Linq;

    using DynamicData;

    using DradaLix.Platform.Crypto.Market;
    using DradaLix.Platform.Crypto.Models.MarketData.Level1;
    using DradaLix.Platform.Models;

    using Platform.Shared.Enums;
    using Platform.Shared.Settings.CryptoMarket;
    using Platform.ViewModels.ViewModels.Base;
    using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    /// <summary>
    /// The crypto board. Each symbol on it is subscribed through CryptoMarketStockManager and
    /// shows its stock processor's level 1 data; a row's Symbol is the stock's text
    /// ("SYMBOL:EXCHANGE"), which is also what the settings keep and a .txt file holds.
    /// </summary>
    [Export(typeof(ICryptoBoardViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoBoardViewModel : StockViewModelBase<CryptoBoardViewSettingsModel>, ICryptoBoardViewModel
    {
        #region Fields

        private readonly SourceCache<CryptoLevel1ExtendedModel, string> _records = new SourceCache<CryptoLevel1ExtendedModel, string>(record => record.Symbol);

        private readonly ReadOnlyObservableCollection<CryptoLevel1ExtendedModel> _boardViewRecords;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public CryptoBoardViewModel(CryptoMarketStockManager marketStockManager)
        {
            MarketStockManager = marketStockManager;

            Subscriptions.Add(_records.Connect()
                                      .ObserveOn(RxApp.MainThreadScheduler)
                                      .Bind(out _boardViewRecords)
                                      .Subscribe());
        }

        #endregion

        #region Properties

        private CryptoMarketStockManager MarketStockManager { get; }

        public override TradingType TradingType => TradingType.Crypto;

        public ReadOnlyObservableCollection<CryptoLevel1ExtendedModel> BoardViewRecords => _boardViewRecords;

        [Reactive]
        public CryptoLevel1ExtendedModel SelectedRecord { get; set; }

        #endregion

        #region Methods

        public void SubscribeOnSymbols(List<string> symbols)
        {
            foreach (var symbol in symbols.Where(symbol => !string.IsNullOrWhiteSpace(symbol)))
            {
                AddStock(ParseStock(symbol.Trim().ToUpperInvariant()));
            }
        }

        public void RemoveRecord(CryptoLevel1ExtendedModel record)
        {
            if (record == null || !_records.Lookup(record.Symbol).HasValue)
            {
                return;
            }

            _records.RemoveKey(record.Symbol);
            Settings.Symbols.Remove(record.Symbol);
            MarketStockManager.Unsubscribe(this, ParseStock(record.Symbol), CryptoOrderBookViewModel.AllData);
        }

        public override void Dispose()
        {
            foreach (var symbol in _records.Keys.ToList())
            {
                MarketStockManager.Unsubscribe(this, ParseStock(symbol), CryptoOrderBookViewModel.AllData);
            }

            _records.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// A symbol the board follows (typed or linked) joins the board.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            AddStock(current);
            Settings.Stock = current.ToString();
        }

        /// <summary>
        /// A saved layout brings back the board's symbols.
        /// </summary>
        protected override void OnSettingsImported()
        {
            var symbols = Settings.Symbols.ToList();
            Settings.Symbols.Clear();

            foreach (var record in _records.Items.ToList())
            {
                RemoveRecord(record);
            }

            SubscribeOnSymbols(symbols);
        }

        /// <summary>
        /// "SYMBOL:EXCHANGE" (the text of a StockInfo) or a bare symbol.
        /// </summary>
        private static StockInfo ParseStock(string text)
        {
            var parts = text.Split(':');

            return new StockInfo(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
        }

        private void AddStock(StockInfo stock)
        {
            var symbol = stock.ToString();
            if (_records.Lookup(symbol).HasValue)
            {
                return;
            }

            var stockProcessor = MarketStockManager.Subscribe(this, stock, CryptoOrderBookViewModel.AllData);
            _records.AddOrUpdate(stockProcessor.Level1Data);
            Settings.Symbols.Add(symbol);
        }

        #endregion
    }
}
