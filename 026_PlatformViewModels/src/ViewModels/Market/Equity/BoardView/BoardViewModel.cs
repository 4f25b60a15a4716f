namespace Platform.ViewModels.ViewModels.Market.Equity.BoardView
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reactive.Linq;

    using DynamicData;

    using DradaLix.Platform.Equity.Market;
    using DradaLix.Platform.Equity.Models.MarketData.Level1;
    using DradaLix.Platform.Models;
    using DradaLix.Shared;

    using Platform.Shared.Enums;
    using Platform.Shared.Settings.Market;
    using Platform.ViewModels.ViewModels.Base;

    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;

    /// <summary>
    /// The equity board. Each symbol on it is subscribed through EquityMarketStockManager and
    /// shows its stock processor's level 1 data; the symbols are kept in the settings so a saved
    /// layout brings them back.
    /// </summary>
    [Export(typeof(IBoardViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BoardViewModel : StockViewModelBase<BoardViewSettingsModel>, IBoardViewModel
    {
        #region Fields

        private readonly SourceCache<Level1ExtendedModel, string> _records = new SourceCache<Level1ExtendedModel, string>(record => record.Symbol);

        private readonly ReadOnlyObservableCollection<Level1ExtendedModel> _boardViewRecords;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public BoardViewModel(EquityMarketStockManager marketStockManager)
        {
            MarketStockManager = marketStockManager;

            Subscriptions.Add(_records.Connect()
                                      .ObserveOn(RxApp.MainThreadScheduler)
                                      .Bind(out _boardViewRecords)
                                      .Subscribe());
        }

        #endregion

        #region Properties

        private EquityMarketStockManager MarketStockManager { get; }

        public override TradingType TradingType => TradingType.Equity;

        public ReadOnlyObservableCollection<Level1ExtendedModel> BoardViewRecords => _boardViewRecords;

        [Reactive]
        public Level1ExtendedModel SelectedRecord { get; set; }

        #endregion

        #region Methods

        public void SubscribeOnSymbols(List<string> symbols)
        {
            foreach (var symbol in symbols.Where(symbol => !string.IsNullOrWhiteSpace(symbol)))
            {
                AddSymbol(symbol.Trim().ToUpperInvariant());
            }
        }

        public void RemoveRecord(Level1ExtendedModel record)
        {
            if (record == null || !_records.Lookup(record.Symbol).HasValue)
            {
                return;
            }

            _records.RemoveKey(record.Symbol);
            Settings.Symbols.Remove(record.Symbol);
            MarketStockManager.Unsubscribe(this, new StockInfo(record.Symbol, string.Empty), EquitySubscriptionDataType.Print);
        }

        public override void Dispose()
        {
            foreach (var symbol in _records.Keys.ToList())
            {
                MarketStockManager.Unsubscribe(this, new StockInfo(symbol, string.Empty), EquitySubscriptionDataType.Print);
            }

            _records.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// A symbol the board follows (typed or linked) joins the board.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            AddSymbol(current.Symbol);
            Settings.Stock = current.Symbol;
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

        private void AddSymbol(string symbol)
        {
            if (_records.Lookup(symbol).HasValue)
            {
                return;
            }

            var stockProcessor = MarketStockManager.Subscribe(this, new StockInfo(symbol, string.Empty), EquitySubscriptionDataType.Print);
            _records.AddOrUpdate(stockProcessor.Level1Data);
            Settings.Symbols.Add(symbol);
        }

        #endregion
    }
}
