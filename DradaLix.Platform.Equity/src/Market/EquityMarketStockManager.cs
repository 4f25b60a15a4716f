/*
 * Keeps one shared EquityStockProcessor per stock and routes each incoming market data message to
 * the processor for its symbol. Messages for a symbol with no processor in Stocks are dropped
 * silently. Pause and resume are passed to every processor, and pausing also clears stock data
 * through the base class.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Platform.Models;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Market
{
    [Export(typeof(EquityMarketStockManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityMarketStockManager : MarketStockManager<IEquityMarketRequestsService, EquityStockProcessor, EquitySubscriptionDataType>
    {
        [ImportingConstructor]
        public EquityMarketStockManager(IEquityMarketRequestsService marketRequestsService) : base(marketRequestsService)
        {
        }

        public void PauseSubscription()
        {
            foreach (var stock in Stocks)
            {
                stock.Value.PauseSubscription();
            }

            // Data is cleared only after all processors have paused; ResumeSubscription re-sends
            // subscriptions but does not restore the cleared data.
            ClearStockData();
        }

        public void ResumeSubscription()
        {
            foreach (var stock in Stocks)
            {
                stock.Value.ResumeSubscription();
            }
        }

        public EquityStockProcessor GetStock(string symbol)
        {
            // The lookup key carries only the symbol with an empty second value, so a match
            // depends on how StockInfo compares keys. Null means the symbol is not tracked.
            var stockInfo = new StockInfo(symbol, string.Empty);
            return Stocks.TryGetValue(stockInfo, out var stockProcessor) ? stockProcessor : null;
        }

        public void ProcessPrint(EquityPrint data)
        {
            var stockProcessor = GetStock(data.Symbol);
            stockProcessor?.ProcessPrint(data);
        }

        public void ProcessQuote(EquityQuote data)
        {
            var stockProcessor = GetStock(data.Symbol);
            stockProcessor?.ProcessQuote(data);
        }

        public void ProcessTodayInfo(EquityTodayInfo data)
        {
            var stockProcessor = GetStock(data.Symbol);
            stockProcessor?.ProcessTodayInfo(data);
        }

        public void ProcessLevelDataUpdate(EquityLevelData data)
        {
            var stockProcessor = GetStock(data.Symbol);
            stockProcessor?.ProcessLevelData(data);
        }

        /// <summary>
        /// These records come from the user's own pending orders, which MarketDataEngine supplies,
        /// and they update the same order book as feed level data.
        /// </summary>
        public void ProcessPendingLevelDataUpdate(Level2RecordModel data)
        {
            var stockProcessor = GetStock(data.Symbol);
            stockProcessor?.ProcessPendingLevelData(data);
        }

        public void ProcessOrderBookCache(EquityFullOrderBookCache data)
        {
            var stockProcessor = GetStock(data.Symbol);
            stockProcessor?.ProcessFullOrderBookCache(data);
        }
    }
}
