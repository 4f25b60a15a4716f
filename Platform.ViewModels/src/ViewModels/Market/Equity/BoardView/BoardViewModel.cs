/*
 * Equity board view model. It gives BoardViewModelBase the same kinds of delegates as the crypto
 * board, but subscribes and unsubscribes each row with EquitySubscriptionDataType.Print. A row is
 * keyed by its bare symbol. ToBoardStock strips any exchange from a stock before the board uses
 * it, so a stock is followed by its symbol alone.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.MarketData.Level1;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Settings.Market;

namespace Platform.ViewModels.ViewModels.Market.Equity.BoardView
{
    /// <summary>
    /// The equity board, its symbols subscribed through EquityMarketStockManager; a row's Symbol is
    /// the bare symbol.
    /// </summary>
    [Export(typeof(IBoardViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BoardViewModel : BoardViewModelBase<BoardViewSettingsModel, Level1ExtendedModel>, IBoardViewModel
    {
        #region Constructors

        /// <summary>
        /// Subscribe and Unsubscribe both pass EquitySubscriptionDataType.Print. The board keeps
        /// only the Level1Data of the value that Subscribe returns.
        /// </summary>
        [ImportingConstructor]
        public BoardViewModel(EquityMarketStockManager marketStockManager)
            : base((board, stock) => marketStockManager.Subscribe(board, stock, EquitySubscriptionDataType.Print).Level1Data,
                   (board, stock) => marketStockManager.Unsubscribe(board, stock, EquitySubscriptionDataType.Print),
                   record => record.Symbol, settings => settings.Symbols, (settings, stock) => settings.Stock = stock)
        {
        }

        #endregion

        #region Properties

        public override TradingType TradingType => TradingType.Equity;

        #endregion

        #region Methods

        protected override StockInfo ParseStock(string text)
        {
            // The whole text becomes the symbol and the exchange is always empty. Nothing is split
            // here, so "ABC:XYZ" would stay one symbol.
            return new StockInfo(text, string.Empty);
        }

        /// <summary>
        /// The board follows the symbol alone.
        /// </summary>
        protected override StockInfo ToBoardStock(StockInfo stock)
        {
            // The stock is rebuilt from its Symbol through ParseStock, so ("ABC", "XYZ") becomes
            // ("ABC", "").
            return ParseStock(stock.Symbol);
        }

        #endregion
    }
}
