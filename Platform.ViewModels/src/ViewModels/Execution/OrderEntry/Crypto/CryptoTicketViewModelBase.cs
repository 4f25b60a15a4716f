/*
 * Holds what the crypto tickets share. When the ticket's stock changes, it drops the market data
 * subscription for the old stock, subscribes the new one through CryptoMarketStockManager, takes
 * that subscription's level 1 model and passes the stock on to the order execution component.
 * Dispose drops the current subscription and disposes the component before the base cleans up.
 */
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using DradaLix.Platform.Models;
using DradaLix.Shared;

using Platform.Shared.Enums;
using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto
{
    /// <summary>
    /// The base of the crypto order tickets: the level 1 data of the ticket's symbol and its
    /// order entry.
    /// </summary>
    public abstract class CryptoTicketViewModelBase : StockViewModelBase<OrderEntrySettingsModel>
    {
        /// <summary>
        /// The data a ticket watches: every kind (the four low bits CryptoMarketDataSubscriptionManager
        /// reads), until 022 names them (requests-to-framework.md).
        /// </summary>
        private const CryptoSubscriptionDataType Level1DataType = (CryptoSubscriptionDataType)15;

        /// <summary>
        /// The component comes from the derived ticket's import, so each ticket owns it and
        /// disposes it.
        /// </summary>
        protected CryptoTicketViewModelBase(CryptoMarketStockManager marketStockManager, CryptoOrderExecutionComponent orderExecutionComponent)
        {
            MarketStockManager = marketStockManager;
            OrderExecutionComponent = orderExecutionComponent;
            // An empty model gives bindings a target before any stock is set.
            Level1Data = new CryptoLevel1ExtendedModel();
        }

        private CryptoMarketStockManager MarketStockManager { get; }

        public override TradingType TradingType => TradingType.Crypto;

        [Reactive]
        public CryptoLevel1ExtendedModel Level1Data { get; private set; }

        public CryptoOrderExecutionComponent OrderExecutionComponent { get; }

        public override void Dispose()
        {
            // Uses the same data type as the subscribe call, so it releases exactly what this
            // ticket holds.
            UnsubscribeStock(Stock);
            OrderExecutionComponent.Dispose();

            base.Dispose();
        }

        protected override void OnStockChanged(StockInfo previous, StockInfo current)
        {
            // The old stock is released first, so the ticket never keeps watching a symbol it no
            // longer shows.
            UnsubscribeStock(previous);

            // The property is replaced rather than filled in, so views bound to it move to the new
            // stock's model.
            Level1Data = MarketStockManager.Subscribe(this, current, Level1DataType).Level1Data;
            OrderExecutionComponent.ChangeStock(current);
        }

        private void UnsubscribeStock(StockInfo stock)
        {
            // A null or empty symbol has nothing to release, so no unsubscribe is sent for it.
            if (!string.IsNullOrEmpty(stock.Symbol))
            {
                MarketStockManager.Unsubscribe(this, stock, Level1DataType);
            }
        }
    }
}
