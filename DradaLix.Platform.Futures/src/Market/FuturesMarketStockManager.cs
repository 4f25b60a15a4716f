/*
 * Routes incoming futures market data to per-symbol stock processors held by the base manager and
 * keyed by StockInfo. Prints and quotes go to two processors: the one for the symbol on its
 * exchange and a combined one for the same symbol with an empty exchange. Order-book snapshots and
 * updates go to only one of them, chosen by their DataDestination. Data for a key with no
 * processor is dropped, because GetStock's null result is skipped.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Futures.Market;
using DradaLix.Shared;
using DradaLix.Platform.Models;

namespace DradaLix.Platform.Futures.Market
{
    [Export(typeof(FuturesMarketStockManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesMarketStockManager : MarketStockManager<FuturesMarketRequestsService, FuturesStockProcessor, CryptoSubscriptionDataType>
    {
        [ImportingConstructor]
        public FuturesMarketStockManager(FuturesMarketRequestsService marketRequestsService) : base(marketRequestsService)
        {

        }

        public void Clear()
        {
            // Cancels the shared token before the stock data and the Stocks collection are
            // cleared.
            CancellationTokenSource.Cancel();
            ClearStockData();
            Stocks.Clear();
        }

        internal void ProcessCryptoPrint(CryptoPrint data, string exchange)
        {
            // For symbol S on exchange E, this reaches the processors keyed (S, E) and (S, empty),
            // each only if it exists.
            StockInfo stockInfoForMarketData = new StockInfo(data.Symbol, exchange);
            StockInfo combinedQuotes = new StockInfo(data.Symbol, string.Empty);
            GetStock(stockInfoForMarketData)?.ProcessCryptoPrint(data);
            GetStock(combinedQuotes)?.ProcessCryptoPrint(data);
        }

        internal void ProcessCryptoQuote(CryptoQuote data, string exchange)
        {
            StockInfo stockInfoForMarketData = new StockInfo(data.Symbol, exchange);
            StockInfo combinedQuotes = new StockInfo(data.Symbol, string.Empty);
            GetStock(stockInfoForMarketData)?.ProcessCryptoQuote(data);
            GetStock(combinedQuotes)?.ProcessCryptoQuote(data);
        }

        internal void ProcessCryptoOrderBook(CryptoOrderBook data)
        {
            // CombinedCryptoQuote targets the empty-exchange processor; any other destination uses
            // the book's own exchange.
            StockInfo info = data.DataDestination == CryptoDataDestination.CombinedCryptoQuote
                ? new StockInfo(data.Symbol, string.Empty)
                : new StockInfo(data.Symbol, data.Exchange);
            GetStock(info)?.ProcessOrderBookCache(data);
        }

        internal void ProcessCryptoOrderBookUpdate(CryptoOrderBookUpdate data)
        {
            StockInfo info = data.DataDestination == CryptoDataDestination.CombinedCryptoQuote
                ? new StockInfo(data.Symbol, string.Empty)
                : new StockInfo(data.Symbol, data.Exchange);
            GetStock(info)?.ProcessCryptoOrderBookUpdate(data);
        }
    }
}
