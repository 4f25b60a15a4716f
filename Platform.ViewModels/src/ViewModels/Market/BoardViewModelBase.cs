using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

using DynamicData;

using DradaLix.Platform.Models;

using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Market
{
    /// <summary>
    /// The board of a market. Each stock on it is subscribed (subscribe gives its level 1 data)
    /// until removed; a row's Symbol is the stock's text, which is also what the settings keep
    /// (symbolsOf, so a saved layout brings them back) and a .txt file holds.
    /// </summary>
    public abstract class BoardViewModelBase<TSettings, TRecord> : StockViewModelBase<TSettings>
        where TSettings : class, new()
    {
        #region Fields

        private readonly SourceCache<TRecord, string> _records;

        private readonly ReadOnlyObservableCollection<TRecord> _boardViewRecords;

        private readonly Func<object, StockInfo, TRecord> _subscribe;

        private readonly Action<object, StockInfo> _unsubscribe;

        private readonly Func<TSettings, List<string>> _symbolsOf;

        private readonly Action<TSettings, string> _setStock;

        #endregion

        #region Constructors

        protected BoardViewModelBase(Func<object, StockInfo, TRecord> subscribe, Action<object, StockInfo> unsubscribe, Func<TRecord, string> symbolOf,
                                     Func<TSettings, List<string>> symbolsOf, Action<TSettings, string> setStock)
        {
            _records = new SourceCache<TRecord, string>(symbolOf);
            _subscribe = subscribe;
            _unsubscribe = unsubscribe;
            _symbolsOf = symbolsOf;
            _setStock = setStock;

            Subscriptions.Add(_records.Connect()
                                      .ObserveOn(RxApp.MainThreadScheduler)
                                      .Bind(out _boardViewRecords)
                                      .Subscribe());
        }

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<TRecord> BoardViewRecords => _boardViewRecords;

        [Reactive]
        public TRecord SelectedRecord { get; set; }

        #endregion

        #region Methods

        public void SubscribeOnSymbols(List<string> symbols)
        {
            foreach (var symbol in symbols.Where(symbol => !string.IsNullOrWhiteSpace(symbol)))
            {
                AddStock(ParseStock(symbol.Trim().ToUpperInvariant()));
            }
        }

        public void RemoveRecord(TRecord record)
        {
            if (record == null || !_records.Lookup(_records.KeySelector(record)).HasValue)
            {
                return;
            }

            var symbol = _records.KeySelector(record);
            _records.RemoveKey(symbol);
            _symbolsOf(Settings).Remove(symbol);
            _unsubscribe(this, ParseStock(symbol));
        }

        public override void Dispose()
        {
            foreach (var symbol in _records.Keys.ToList())
            {
                _unsubscribe(this, ParseStock(symbol));
            }

            _records.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// The stock a row's symbol (or a symbol typed or read from a file) stands for.
        /// </summary>
        protected abstract StockInfo ParseStock(string text);

        protected virtual StockInfo ToBoardStock(StockInfo stock)
        {
            return stock;
        }

        /// <summary>
        /// A symbol the board follows (typed or linked) joins the board.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            var stock = ToBoardStock(current);
            AddStock(stock);
            _setStock(Settings, stock.ToString());
        }

        /// <summary>
        /// A saved layout brings back the board's symbols.
        /// </summary>
        protected override void OnSettingsImported()
        {
            var symbols = _symbolsOf(Settings).ToList();
            _symbolsOf(Settings).Clear();

            foreach (var record in _records.Items.ToList())
            {
                RemoveRecord(record);
            }

            SubscribeOnSymbols(symbols);
        }

        private void AddStock(StockInfo stock)
        {
            var symbol = stock.ToString();
            if (_records.Lookup(symbol).HasValue)
            {
                return;
            }

            _records.AddOrUpdate(_subscribe(this, stock));
            _symbolsOf(Settings).Add(symbol);
        }

        #endregion
    }
}
