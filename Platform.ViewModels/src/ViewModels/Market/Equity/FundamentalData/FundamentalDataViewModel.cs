/*
 * Shows the level 1 data of one equity stock. On each stock change, OnStockChanged unsubscribes
 * the previous stock and subscribes the new one with Print data. It then points Level1Data at the
 * new subscription's model and saves the symbol in the settings. Importing settings passes the
 * saved symbol to ChangeSymbol, and Dispose releases the current stock's subscription before the
 * base disposes.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.MarketData.Level1;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Market.Equity.FundamentalData
{
    /// <summary>
    /// The fundamental data widget: the level 1 data (open, high, low, close, change, volume) of
    /// its symbol's stock processor, subscribed through EquityMarketStockManager.
    /// </summary>
    [Export(typeof(IFundamentalDataViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FundamentalDataViewModel : StockViewModelBase<FundamentalDataSettingsModel>, IFundamentalDataViewModel
    {
        [ImportingConstructor]
        public FundamentalDataViewModel(EquityMarketStockManager marketStockManager)
        {
            MarketStockManager = marketStockManager;
            // An empty model keeps Level1Data non-null for bindings until the first stock is
            // subscribed.
            Level1Data = new Level1ExtendedModel();
        }

        private EquityMarketStockManager MarketStockManager { get; }

        public override TradingType TradingType => TradingType.Equity;

        [Reactive]
        public Level1ExtendedModel Level1Data { get; private set; }

        public override void Dispose()
        {
            // Runs before base.Dispose while Stock still holds the current stock. An empty symbol
            // is skipped in UnsubscribeStock.
            UnsubscribeStock(Stock);

            base.Dispose();
        }

        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            UnsubscribeStock(previous);

            // Level1Data is replaced by the new subscription's model, not filled in. The
            // [Reactive] setter raises a property change, so bindings move to the new object.
            Level1Data = MarketStockManager.Subscribe(this, current, EquitySubscriptionDataType.Print).Level1Data;
            // Only the symbol is saved, with no exchange, and OnSettingsImported reads it back.
            Settings.Stock = current.Symbol;
        }

        /// <summary>
        /// A saved layout reopens the widget on its symbol.
        /// </summary>
        protected override void OnSettingsImported()
        {
            ChangeSymbol(Settings.Stock);
        }

        private void UnsubscribeStock(StockInfo stock)
        {
            // A stock with a null or empty symbol was never subscribed by this widget, so no
            // unsubscribe is sent for it.
            if (!string.IsNullOrEmpty(stock.Symbol))
            {
                MarketStockManager.Unsubscribe(this, stock, EquitySubscriptionDataType.Print);
            }
        }
    }
}
