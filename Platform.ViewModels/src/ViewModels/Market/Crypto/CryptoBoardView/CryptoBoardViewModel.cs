/*
 * Crypto board view model. It hands BoardViewModelBase five delegates: subscribe a row's stock
 * through the crypto market stock manager and return that stock's Level1Data, unsubscribe it, read
 * a record's key from its Symbol, get the settings' symbol list, and store a stock into the
 * settings. The subscribe and unsubscribe delegates both use CryptoOrderBookViewModel.AllData.
 * ParseStock turns a row's saved text back into a StockInfo, splitting off the exchange.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using DradaLix.Platform.Models;

using Platform.Shared.Enums;
using Platform.Shared.Settings.CryptoMarket;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;

namespace Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView
{
    /// <summary>
    /// The crypto board, its symbols subscribed through CryptoMarketStockManager; a row's Symbol is
    /// the stock's text ("SYMBOL:EXCHANGE").
    /// </summary>
    [Export(typeof(ICryptoBoardViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoBoardViewModel : BoardViewModelBase<CryptoBoardViewSettingsModel, CryptoLevel1ExtendedModel>, ICryptoBoardViewModel
    {
        #region Constructors

        /// <summary>
        /// Subscribe and Unsubscribe are given the same board, stock and data type
        /// (CryptoOrderBookViewModel.AllData). Only the Level1Data of the value that Subscribe
        /// returns reaches the board.
        /// </summary>
        [ImportingConstructor]
        public CryptoBoardViewModel(CryptoMarketStockManager marketStockManager)
            : base((board, stock) => marketStockManager.Subscribe(board, stock, CryptoOrderBookViewModel.AllData).Level1Data,
                   (board, stock) => marketStockManager.Unsubscribe(board, stock, CryptoOrderBookViewModel.AllData),
                   record => record.Symbol, settings => settings.Symbols, (settings, stock) => settings.Stock = stock)
        {
        }

        #endregion

        #region Properties

        public override TradingType TradingType => TradingType.Crypto;

        #endregion

        #region Methods

        /// <summary>
        /// "SYMBOL:EXCHANGE" (the text of a StockInfo) or a bare symbol.
        /// </summary>
        protected override StockInfo ParseStock(string text)
        {
            // Everything before the first ':' is the symbol and the next part is the exchange.
            // "ABC:XYZ" gives ("ABC", "XYZ") and a bare "ABC" gives ("ABC", ""). Parts after the
            // second are ignored, so "A:B:C" gives ("A", "B"). Empty text splits into one empty
            // part, which gives an empty symbol.
            var parts = text.Split(':');

            return new StockInfo(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
        }

        #endregion
    }
}
