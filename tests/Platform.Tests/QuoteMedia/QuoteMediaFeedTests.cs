/*
 * Integration tests for the equity market data feed. A local feed server is started and named in
 * servers.json before the base class builds the container. The constructor then starts the trading
 * session, and each test logs in to the test trading server on loopback. The tests check sign-in
 * state, quote, print, summary and level data on a subscribed stock, the user's working order in
 * the book, per-symbol unsubscription, and intraday and daily history. Dispose tears everything
 * down in reverse order and removes servers.json, so each test instance starts from its own feed
 * and file.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using DradaLix.Framework.Messages;
using DradaLix.Platform;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Historical;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Equity.QuoteMedia;
using DradaLix.Platform.Models;
using DradaLix.Platform.Shared.Services;
using DradaLix.Shared;

using global::Platform.Tests.PlatformCore;

using Xunit;

using FeedServer = global::QuoteMedia.Feed.FeedServer;

namespace Platform.Tests.QuoteMedia
{
    /// <summary>
    /// The QuoteMedia feed (011, 014) as the program joins it when servers.json names the feed: the
    /// container of CompositionContainerManager, PlatformTradingSession.StartSession, then a login
    /// against the trading server stand-in and the feed stand-in, both started here on free loopback
    /// ports. The feed pushes every 50 ms.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class QuoteMediaFeedTests : ContainerTests
    {
        /// <summary>
        /// A relative path, so the file is written to and deleted from the current working
        /// directory.
        /// </summary>
        private const string ServersFile = "servers.json";

        /// <summary>
        /// Made before the base builds the container, which reads servers.json.
        /// </summary>
        private readonly FeedServer feed = StartFeed();

        /// <summary>
        /// C# runs field initializers before the base constructor, and this body runs after it, so
        /// the session starts with a container that already read servers.json.
        /// </summary>
        public QuoteMediaFeedTests()
        {
            this.TradingSession.StartSession();
        }

        /// <summary>
        /// The order is the base first, then the feed server, and servers.json last, so the next
        /// test's StartFeed writes a fresh file for its own port.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.feed.Dispose();
            File.Delete(ServersFile);
        }

        [Fact]
        public async Task SignInWithTheRightPasswordMakesTheFeedReady()
        {
            var result = await Login("trader", "trader");

            Assert.True(result.IsSuccess, result.Message);
            // A successful login alone is not checked here; the provider resolved from the
            // container must also have reached Ready.
            Assert.Equal(ServerState.Ready, Get<B2CQuoteMediaDataProvider>().ServerState);
        }

        [Fact]
        public async Task SignInWithAWrongPasswordLeavesTheFeedOffline()
        {
            var result = await Login("trader", "wrong");

            Assert.False(result.IsSuccess);
            // A refused login must not leave the feed half connected: its state stays Offline.
            Assert.Equal(ServerState.Offline, Get<B2CQuoteMediaDataProvider>().ServerState);
        }

        [Fact]
        public async Task ASubscribedSymbolsQuotePrintSummaryAndQuoteLevelsReachTheEquityMarketData()
        {
            var stockManager = await this.LoginAndGetStockManager();
            var stockInfo = new StockInfo("NVDA", string.Empty);

            // The test instance is the subscription owner. The finally block removes the
            // subscription so it does not outlive the test.
            var stock = stockManager.Subscribe(this, stockInfo, EquitySubscriptionDataType.All);
            try
            {
                // Waits for a two-sided quote whose ask is above its bid, not just any bid value.
                await WaitUntil(() => stock.Level1Data.BboBidPrice > 0 && stock.Level1Data.BboAskPrice > stock.Level1Data.BboBidPrice);
                await WaitUntil(() => stock.Level1Data.Last > 0);

                // Close is the previous session's close, which only the session summary carries.
                await WaitUntil(() => stock.Level1Data.Close > 0);

                // A trial account gets no book: its levels are the best bid and ask, at the quote's
                // exchanges (the feed stand-in's Q, P, Z, K), never a book's market maker.
                await WaitUntil(() => stock.OrderBookCache.BidRecords.Count > 0 && stock.OrderBookCache.AskRecords.Count > 0);
                // Every level on both sides must carry one of the quote's exchange codes as its
                // Mmid.
                Assert.All(stock.OrderBookCache.BidRecords.Items.Concat(stock.OrderBookCache.AskRecords.Items),
                           level => Assert.Contains(level.Mmid, new[] { "Q", "P", "Z", "K" }));
            }
            finally
            {
                stockManager.Unsubscribe(this, stockInfo, EquitySubscriptionDataType.All);
            }
        }

        [Fact]
        public async Task TheUsersWorkingLimitOrderIsInTheBookOfItsSymbol()
        {
            var stockManager = await this.LoginAndGetStockManager();
            var routesManager = Get<RoutesManager>();
            // Routes for the account arrive after login, so the order waits for at least one
            // before it takes the first as its destination.
            await WaitUntil(() => routesManager.CurrentAccountAvailableRoutes.Count > 0);
            var order = EquityOrderEntryModel.Default;
            order.AccountName = "EQ-TRADER";
            order.Symbol = "NVDA";
            order.Destination = routesManager.CurrentAccountAvailableRoutes.Items.First();
            order.OrderType = EquityOrderType.Limit;
            // The price of 1 is the value the book level is matched on below.
            order.Price = 1;
            order.Shares = 10;
            Get<EquityOrderExecutionService>().SendOrder(order);
            // Waits until the order shows as pending before subscribing, because the book a
            // subscription starts with is built from the pending orders present at that moment.
            await WaitUntil(() => Get<EquityPendingService>().Records.Items.Any(pending => pending.Symbol == "NVDA"));
            var stockInfo = new StockInfo("NVDA", string.Empty);

            // The book a subscription starts with holds the user's pending limit orders of the symbol.
            var stock = stockManager.Subscribe(this, stockInfo, EquitySubscriptionDataType.All);
            try
            {
                // IsCreatedByUser tells the user's own level apart from levels coming from the
                // feed.
                await WaitUntil(() => stock.OrderBookCache.BidRecords.Items.Any(level => level.IsCreatedByUser && level.Price == 1));
            }
            finally
            {
                stockManager.Unsubscribe(this, stockInfo, EquitySubscriptionDataType.All);
            }
        }

        [Fact]
        public async Task AnUnsubscribedSymbolStopsWhileAnotherGoesOn()
        {
            var stockManager = await this.LoginAndGetStockManager();
            var provider = Get<B2CQuoteMediaDataProvider>();
            var lastUpdate = new ConcurrentDictionary<string, DateTime>();
            // Both handlers stamp the last update time per symbol. A concurrent dictionary is used
            // because the events may be raised on threads other than the test's.
            provider.OnPrint += (sender, print) => lastUpdate[print.Symbol] = DateTime.UtcNow;
            provider.OnLevel2 += (sender, level) => lastUpdate[level.Symbol] = DateTime.UtcNow;
            var stopped = new StockInfo("AAPL", string.Empty);
            var goingOn = new StockInfo("MSFT", string.Empty);

            stockManager.Subscribe(this, stopped, EquitySubscriptionDataType.All);
            stockManager.Subscribe(this, goingOn, EquitySubscriptionDataType.All);
            try
            {
                await WaitUntil(() => lastUpdate.ContainsKey(stopped.Symbol) && lastUpdate.ContainsKey(goingOn.Symbol));

                stockManager.Unsubscribe(this, stopped, EquitySubscriptionDataType.All);

                // With the feed pushing every 50 ms, a full second of silence is about 20 missed
                // pushes for the unsubscribed symbol.
                await WaitUntil(() => DateTime.UtcNow - lastUpdate[stopped.Symbol] > TimeSpan.FromSeconds(1));
                // The other symbol must have updated within the last half second, about 10 push
                // intervals, to show it kept flowing.
                Assert.True(DateTime.UtcNow - lastUpdate[goingOn.Symbol] < TimeSpan.FromSeconds(0.5));
            }
            finally
            {
                stockManager.Unsubscribe(this, goingOn, EquitySubscriptionDataType.All);
            }
        }

        [Fact]
        public async Task AHistoricalRequestReturnsBarsForAnIntradayAndADailyRange()
        {
            var result = await Login("trader", "trader");
            Assert.True(result.IsSuccess, result.Message);
            // Uses local time as the range end; both requests share this end and differ only in
            // how far back they start.
            var end = DateTime.Now;

            var intraday = await RequestHistory(end.AddDays(-7), end, EquityHistoryRequestType.Intraday);
            var daily = await RequestHistory(end.AddDays(-30), end, EquityHistoryRequestType.Daily);

            // Intraday bars are stamped at their close, in New York time, within the session.
            Assert.Equal(EquityHistoricalResponseCode.Success, intraday.ResponseCode);
            Assert.NotEmpty(intraday.BarList);
            // Bars stamped at their close put the first 5-minute bar at 9:35 and the last at
            // 16:00, so 9:30 itself is excluded and 16:00 included, and every minute is a multiple
            // of 5.
            Assert.All(intraday.BarList, bar => Assert.True(bar.Time.TimeOfDay > new TimeSpan(9, 30, 0)
                                                            && bar.Time.TimeOfDay <= new TimeSpan(16, 0, 0)
                                                            && bar.Time.Minute % 5 == 0));

            Assert.Equal(EquityHistoricalResponseCode.Success, daily.ResponseCode);
            // A 30-day range holds about 21 weekdays, so more than 15 bars is expected. Counting
            // distinct dates equal to the bar count means there is one bar per day.
            Assert.True(daily.BarList.Count > 15);
            Assert.Equal(daily.BarList.Count, daily.BarList.Select(bar => bar.Time.Date).Distinct().Count());
        }

        /// <summary>
        /// Registers a fresh subscriber with the history manager, sends a SPY request whose
        /// RequestId is that subscriber's id, and awaits the first response with the shared
        /// Timeout.
        /// </summary>
        private static async Task<EquityHistoricalDataResponse> RequestHistory(DateTime begin, DateTime end, EquityHistoryRequestType requestType)
        {
            var stockManager = Get<EquityHistoricalStockManager>();
            // The id comes from GenerateInt and is stored as a long, so the cast back to int in
            // RequestId cannot overflow.
            var subscriber = new HistorySubscriber<EquityHistoricalDataResponse>(IdGenerator.GenerateInt());
            stockManager.AddToSubscribers(subscriber);
            stockManager.SendHistoricalDataRequest(new EquityHistoricalDataRequest
            {
                RequestId = (int)subscriber.Id,
                Symbol = "SPY",
                BeginDateTime = begin,
                EndDateTime = end,
                RequestType = requestType,
                RequestTypeParam = EquityRequestTypeParam.FiveMin,
            }, true);

            // WaitAsync ends with a TimeoutException if no response arrives within Timeout,
            // failing the test instead of hanging.
            return await subscriber.Response.Task.WaitAsync(Timeout);
        }

        /// <summary>
        /// Starts the feed stand-in and names it in servers.json.
        /// </summary>
        private static FeedServer StartFeed()
        {
            // Port 0 lets the server take a free loopback port. The 50 is the push interval in
            // milliseconds.
            var feed = FeedServer.Start(0, null, 50);
            // Doubled braces in the interpolated string give literal braces, so the file is a
            // one-key JSON object holding the server's base URL.
            File.WriteAllText(ServersFile, $"{{ \"DxFeedB2CAuthUrl\": \"{feed.BaseUrl}\" }}");
            return feed;
        }

        private Task<AuthenticationResult> Login(string user, string password)
        {
            // Logs in against the base class's test server on loopback. The login task is bounded
            // by the same Timeout as every other wait.
            return Get<IAuthenticationService>().Login(user, password, "127.0.0.1", this.Server.Port).WaitAsync(Timeout);
        }

        /// <summary>
        /// Logs in and waits until the market requests are taken, as a view does before it
        /// subscribes.
        /// </summary>
        private async Task<EquityMarketStockManager> LoginAndGetStockManager()
        {
            // A refused login fails here with the server's message instead of later in the test.
            var result = await Login("trader", "trader");
            Assert.True(result.IsSuccess, result.Message);
            // A subscription made before the market request service is available could be lost, so
            // callers get the manager only once it is.
            await WaitUntil(() => Get<IEquityMarketRequestsService>().IsAvailable);
            return Get<EquityMarketStockManager>();
        }
    }
}
