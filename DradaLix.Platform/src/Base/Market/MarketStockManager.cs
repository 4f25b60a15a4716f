using System.Collections.Concurrent;
using System.Threading;
using DradaLix.Platform.Models;
using DradaLix.Platform.Shared.Interfaces;

namespace DradaLix.Platform.Base.Market
{
    /// <summary>
    /// The stocks of one market that someone watches. The first subscriber of a stock makes its
    /// processor; whatever the subscribers want is asked of the server through the requests
    /// service; the last one to leave drops the processor.
    /// </summary>
    public abstract class MarketStockManager<TRequestsService, TStockProcessor, TSubscriptionDataType>
        where TRequestsService : IMarketRequestsService<TSubscriptionDataType>
        where TStockProcessor : class, IStockProcessor<TSubscriptionDataType>, IInitializable, new()
    {
        #region Fields

        private readonly object _sync = new object();

        #endregion

        #region Constructors

        protected MarketStockManager(TRequestsService marketRequestsService)
        {
            MarketRequestsService = marketRequestsService;
        }

        #endregion

        #region Properties

        protected TRequestsService MarketRequestsService { get; }

        /// <summary>
        /// The processors by stock; a StockInfo with the same symbol and exchange finds its stock.
        /// </summary>
        protected ConcurrentDictionary<StockInfo, TStockProcessor> Stocks { get; } = new ConcurrentDictionary<StockInfo, TStockProcessor>();

        /// <summary>
        /// Cancelling it stops a resubscription under way; the next subscription starts a new one.
        /// </summary>
        protected CancellationTokenSource CancellationTokenSource { get; private set; } = new CancellationTokenSource();

        #endregion

        #region Methods

        /// <summary>
        /// The processor of the stock, or null when nobody watches it.
        /// </summary>
        public TStockProcessor GetStock(StockInfo stockInfo)
        {
            return Stocks.TryGetValue(stockInfo, out var stockProcessor) ? stockProcessor : null;
        }

        /// <summary>
        /// Adds the data types to what the subscriber watches of the stock.
        /// </summary>
        /// <returns>The stock's processor.</returns>
        public TStockProcessor Subscribe(object dataSubscriber, StockInfo stockInfo, TSubscriptionDataType dataType)
        {
            lock (_sync)
            {
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    CancellationTokenSource = new CancellationTokenSource();
                }

                if (!Stocks.TryGetValue(stockInfo, out var stockProcessor))
                {
                    stockProcessor = CreateStockProcessor(stockInfo);
                    Stocks[stockInfo] = stockProcessor;
                }

                stockProcessor.Subscribe(dataSubscriber, dataType);
                return stockProcessor;
            }
        }

        /// <summary>
        /// Removes the data types from what the subscriber watches of the stock.
        /// </summary>
        public void Unsubscribe(object dataSubscriber, StockInfo stockInfo, TSubscriptionDataType dataType)
        {
            lock (_sync)
            {
                if (!Stocks.TryGetValue(stockInfo, out var stockProcessor))
                {
                    return;
                }

                stockProcessor.Unsubscribe(dataSubscriber, dataType);
                if (!stockProcessor.HasSubscribers && Stocks.TryRemove(stockInfo, out _))
                {
                    stockProcessor.Dispose();
                }
            }
        }

        /// <summary>
        /// Asks the server again for every watched stock, after it lost the subscriptions.
        /// </summary>
        public void ResubscribeStocks()
        {
            var token = CancellationTokenSource.Token;
            foreach (var stock in Stocks)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                stock.Value.Resubscribe();
            }
        }

        /// <summary>
        /// Clears the data of every stock, keeping the stocks and their subscribers.
        /// </summary>
        protected void ClearStockData()
        {
            foreach (var stock in Stocks)
            {
                stock.Value.Reset();
            }
        }

        private TStockProcessor CreateStockProcessor(StockInfo stockInfo)
        {
            var stockProcessor = new TStockProcessor { StockInfo = stockInfo };
            stockProcessor.OnMustSubscribe += (sender, dataType) => MarketRequestsService.SubscribeOnSymbol(stockInfo, dataType);
            stockProcessor.OnMustUnsubscribe += (sender, dataType) => MarketRequestsService.UnsubscribeFromSymbol(stockInfo, dataType);
            stockProcessor.Initialize();
            return stockProcessor;
        }

        #endregion
    }
}
