/*
 * Routes incoming crypto prints, quotes, order books and order-book updates to the per-symbol
 * CryptoStockProcessor instances held by the base class. Each processor is keyed by a StockInfo of
 * symbol and exchange. Prints and quotes are delivered twice: to the processor for their exchange
 * and to the processor with an empty exchange, which therefore sees the symbol across all
 * exchanges. Order-book messages go to one processor, chosen by their DataDestination.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Base.Market;
using DradaLix.Platform.Models;
using DradaLix.Shared;
using System.ComponentModel.Composition;

namespace DradaLix.Platform.Crypto.Market
{
    [Export(typeof(CryptoMarketStockManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoMarketStockManager : MarketStockManager<CryptoMarketRequestsService, CryptoStockProcessor, CryptoSubscriptionDataType>
    {
        [ImportingConstructor]
        public CryptoMarketStockManager(CryptoMarketRequestsService marketRequestsService)
            : base(marketRequestsService)
        {
        }

        public void Clear()
        {
            // Cancellation comes first so base-class work tied to the token stops before the stock
            // data and the Stocks collection are cleared.
            CancellationTokenSource.Cancel();
            ClearStockData();
            Stocks.Clear();
        }

        internal void ProcessCryptoPrint(CryptoPrint data, string exchange)
        {
            var stockInfoKeyExchange = new StockInfo(data.Symbol, exchange);
            // An empty exchange is the key for the cross-exchange processor of this symbol.
            var stockInfoKeyNoExchange = new StockInfo(data.Symbol, string.Empty);

            // GetStock yields null when no processor exists for that key, and the data is then
            // dropped for that key.
            GetStock(stockInfoKeyExchange)?.ProcessCryptoPrint(data);
            GetStock(stockInfoKeyNoExchange)?.ProcessCryptoPrint(data);
        }

        internal void ProcessCryptoQuote(CryptoQuote data, string exchange)
        {
            var stockInfoKeyExchange = new StockInfo(data.Symbol, exchange);
            var stockInfoKeyNoExchange = new StockInfo(data.Symbol, string.Empty);

            GetStock(stockInfoKeyExchange)?.ProcessCryptoQuote(data);
            GetStock(stockInfoKeyNoExchange)?.ProcessCryptoQuote(data);
        }

        internal void ProcessCryptoOrderBook(CryptoOrderBook data)
        {
            // Internalization books go to the empty-exchange processor. All others go to the
            // processor for the book's own exchange.
            StockInfo stockInfoKey = data.DataDestination == CryptoDataDestination.Internalization
                ? new StockInfo(data.Symbol, string.Empty)
                : new StockInfo(data.Symbol, data.Exchange);

            GetStock(stockInfoKey)?.ProcessOrderBookCache(data);
        }

        internal void ProcessCryptoOrderBookUpdate(CryptoOrderBookUpdate data)
        {
            StockInfo stockInfoKey = data.DataDestination == CryptoDataDestination.Internalization
                ? new StockInfo(data.Symbol, string.Empty)
                : new StockInfo(data.Symbol, data.Exchange);

            // Updates use the same key choice as full books, so an update reaches the processor
            // that received the matching snapshot.
            GetStock(stockInfoKey)?.ProcessCryptoOrderBookUpdate(data);
        }
    }
}
