namespace Platform.Tests.MarketViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using DradaLix.Platform.Crypto.Market;
    using DradaLix.Platform.Equity.Enums;
    using DradaLix.Platform.Equity.Market;
    using DradaLix.Platform.Models;
    using DradaLix.Platform.Shared.Services;

    using global::Platform.Shared.Managers;
    using global::Platform.Shared.Services;
    using global::Platform.Tests.PlatformCore;
    using global::Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;
    using global::Platform.ViewModels.ViewModels.Market.Equity.BoardView;
    using global::Platform.ViewModels.ViewModels.Market.Equity.Level2;
    using global::Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default;

    using Xunit;

    using TradingServerHost = global::TradingServer.TradingServerHost;

    /// <summary>
    /// The market data view models as the views get them: from the program's container
    /// (CompositionContainerManager), after PlatformTradingSession.StartSession and a login against
    /// the trading server stand-in, started here on a free loopback port; a symbol set on a view
    /// model is subscribed through the market requests services.
    /// </summary>
    [Collection(MarketViewModelsCollection.Name)]
    public sealed class MarketViewModelsTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        private readonly TradingServerHost server;

        private readonly PlatformTradingSession tradingSession = new PlatformTradingSession();

        public MarketViewModelsTests()
        {
            AuthenticationServiceTests.TrustServerCertificate();
            this.server = new TradingServerHost(Path.Combine(AppContext.BaseDirectory, "TradingServer.users.json"), 0);

            CompositionContainerManager.Initialize();
            CompositionContainerManager.Instance.ComposeExportedValue<INotificationService>(new NotificationRecorder());
            this.tradingSession.StartSession();
        }

        public void Dispose()
        {
            this.tradingSession.StopSession();
            this.server.Dispose();
            CompositionContainerManager.Instance.Dispose();
        }

        [Fact]
        public async Task TheLevel2BookFillsForItsSymbolAndAnAskPriceClickSetsTheOrderPrice()
        {
            await this.LoginAsync();
            await WaitUntil(() => Get<IEquityMarketRequestsService>().IsAvailable);
            var level2 = Get<ILevel2ViewModel>();

            level2.ChangeSymbol("nvda");
            await WaitUntil(() => level2.BidRecords.Count > 1 && level2.AskRecords.Count > 1);

            Assert.Equal("NVDA", level2.Level2OrderExecutionComponent.Entry.Symbol);
            var bids = level2.BidRecords.ToArray();
            var asks = level2.AskRecords.ToArray();
            Assert.All(bids.Concat(asks), level => Assert.Equal("NVDA", level.Symbol));
            // Each side shows its best price first.
            Assert.Equal(bids.OrderByDescending(level => level.Price).Select(level => level.Price), bids.Select(level => level.Price));
            Assert.Equal(asks.OrderBy(level => level.Price).Select(level => level.Price), asks.Select(level => level.Price));
            Assert.True(bids[0].Price < asks[0].Price);

            var askPrice = asks[1].Price;
            level2.SetPriceToOrderEntry(askPrice);

            Assert.Equal(askPrice, level2.Level2OrderExecutionComponent.Entry.Price);
        }

        [Fact]
        public async Task TheTimeAndSalesShowsPrintsOfItsSymbolAndFilteredToQuotesNoPrints()
        {
            await this.LoginAsync();
            await WaitUntil(() => Get<IEquityMarketRequestsService>().IsAvailable);
            var timeAndSales = Get<ITimeAndSaleViewModel>();

            timeAndSales.ChangeSymbol("MSFT");
            await WaitUntil(() => timeAndSales.Records.ToArray().Any(record => record.RecordType == TimeAndSaleRecordType.Trade));
            Assert.All(timeAndSales.Records.ToArray(), record => Assert.Equal("MSFT", record.Symbol));

            timeAndSales.SetFilterType(TimeAndSaleRecordType.Quote);

            Assert.Equal(TimeAndSaleRecordType.Quote, timeAndSales.Settings.FilterType);
            var quotes = timeAndSales.Records.ToArray();
            Assert.NotEmpty(quotes);
            Assert.DoesNotContain(quotes, record => record.RecordType == TimeAndSaleRecordType.Trade);
        }

        [Fact]
        public async Task TheBoardAddsAndRemovesSymbols()
        {
            await this.LoginAsync();
            await WaitUntil(() => Get<IEquityMarketRequestsService>().IsAvailable);
            var board = Get<IBoardViewModel>();

            board.SubscribeOnSymbols(new List<string> { "AAPL", " ibm ", string.Empty, "AAPL" });
            board.ChangeSymbol("TSLA");

            Assert.Equal(new[] { "AAPL", "IBM", "TSLA" }, board.BoardViewRecords.Select(record => record.Symbol).OrderBy(symbol => symbol));
            Assert.Equal("TSLA", board.Settings.Stock);
            await WaitUntil(() => board.BoardViewRecords.ToArray().All(record => record.Last > 0));

            board.RemoveRecord(board.BoardViewRecords.Single(record => record.Symbol == "AAPL"));

            Assert.Equal(new[] { "IBM", "TSLA" }, board.BoardViewRecords.Select(record => record.Symbol).OrderBy(symbol => symbol));
            Assert.Equal(new[] { "IBM", "TSLA" }, board.Settings.Symbols.OrderBy(symbol => symbol));
            Assert.Null(Get<EquityMarketStockManager>().GetStock("AAPL"));
        }

        [Fact]
        public async Task TheCryptoOrderBookShowsTheServersBook()
        {
            await this.LoginAsync();
            await WaitUntil(() => Get<CryptoMarketRequestsService>().IsAvailable);
            var orderBook = Get<ICryptoOrderBookViewModel>();

            orderBook.ChangeSymbol("BTCUSD");
            await WaitUntil(() => orderBook.BidRecords.Count > 1 && orderBook.AskRecords.Count > 1);

            // The levels are those the server sent for the symbol (its stock processor's book), best
            // price first on each side.
            var stock = Get<CryptoMarketStockManager>().GetStock(new StockInfo("BTCUSD", string.Empty));
            await WaitUntil(() => stock.OrderBookCache.BidRecords.Items.OrderByDescending(level => level.Price).SequenceEqual(orderBook.BidRecords.ToArray())
                                  && stock.OrderBookCache.AskRecords.Items.OrderBy(level => level.Price).SequenceEqual(orderBook.AskRecords.ToArray()));
            var bestAsk = orderBook.AskRecords.ToArray()[0].Price;
            Assert.True(orderBook.BidRecords.ToArray()[0].Price < bestAsk);

            orderBook.SetPriceToOrderEntry(bestAsk);

            Assert.Equal(bestAsk, orderBook.OrderBookOrderExecutionComponent.Entry.Price);
            Assert.Equal("BTCUSD", orderBook.OrderBookOrderExecutionComponent.Entry.Symbol);
        }

        private static T Get<T>()
        {
            return CompositionContainerManager.Instance.GetExportedValue<T>();
        }

        private static async Task WaitUntil(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException("The condition was not met in time.");
                }

                await Task.Delay(20);
            }
        }

        private async Task LoginAsync()
        {
            var result = await Get<IAuthenticationService>().Login("trader", "trader", "127.0.0.1", this.server.Port).WaitAsync(Timeout);
            Assert.True(result.IsSuccess, result.Message);
        }

        /// <summary>
        /// The notifications the program shows the user, kept instead of shown.
        /// </summary>
        private sealed class NotificationRecorder : INotificationService
        {
            public List<DradaLix.Platform.Models.Notification> Shown { get; } = new List<DradaLix.Platform.Models.Notification>();

            public void ShowNotification(DradaLix.Platform.Models.Notification notification)
            {
                Shown.Add(notification);
            }

            public Task ShowNotificationAsync(DradaLix.Platform.Models.Notification notification)
            {
                ShowNotification(notification);
                return Task.CompletedTask;
            }
        }
    }

    /// <summary>
    /// The tests that build the program's container: CompositionContainerManager holds one static
    /// container, so they run apart from every other test.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class MarketViewModelsCollection
    {
        public const string Name = "Market view models";
    }
}
