/*
 * Runs the equity level 1 order entry. When the stock changes, it drops the Print subscription for
 * the old stock, subscribes the new one through EquityMarketStockManager, takes that
 * subscription's level 1 model and writes the symbol into the order execution component's entry.
 * Dispose drops the current subscription and disposes the component before the base cleans up.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.MarketData.Level1;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;

using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.OrderEntryView
{
    [Export(typeof(ILevel1ViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class Level1ViewModel : StockViewModelBase<OrderEntrySettingsModel>, ILevel1ViewModel
    {
        [ImportingConstructor]
        public Level1ViewModel(EquityMarketStockManager marketStockManager, EquityOrderExecutionComponent orderExecutionComponent)
        {
            MarketStockManager = marketStockManager;
            OrderEntryOrderExecutionComponent = orderExecutionComponent;
            // An empty model gives bindings a target before any stock is set.
            Level1Data = new Level1ExtendedModel();
        }

        private EquityMarketStockManager MarketStockManager { get; }

        public override TradingType TradingType => TradingType.Equity;

        [Reactive]
        public Level1ExtendedModel Level1Data { get; private set; }

        public EquityOrderExecutionComponent OrderEntryOrderExecutionComponent { get; }

        public override void Dispose()
        {
            UnsubscribeStock(Stock);
            // The component was imported for this view model alone, so it is disposed here.
            OrderEntryOrderExecutionComponent.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Watches the level 1 data of the new symbol and makes it the entry's symbol.
        /// </summary>
        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            // The old stock is released first, so the view model never keeps watching a symbol it
            // no longer shows.
            UnsubscribeStock(previous);

            // The property is replaced rather than filled in, so views bound to it move to the new
            // stock's model.
            Level1Data = MarketStockManager.Subscribe(this, current, EquitySubscriptionDataType.Print).Level1Data;
            // Only the symbol is written; route and the other entry fields stay as they were.
            OrderEntryOrderExecutionComponent.Entry.Symbol = current.Symbol;
        }

        private void UnsubscribeStock(StockInfo stock)
        {
            // A null or empty symbol has nothing to release, so no unsubscribe is sent for it.
            if (!string.IsNullOrEmpty(stock.Symbol))
            {
                MarketStockManager.Unsubscribe(this, stock, EquitySubscriptionDataType.Print);
            }
        }
    }
}
