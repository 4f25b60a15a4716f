/*
 * Runs the equity services through the container and trading session the program uses, inherited
 * from ContainerTests, against a trading server on a loopback port. Each test logs in, takes
 * services from the container with Get, and uses WaitUntil to wait until the services' observable
 * records reflect the server's answers. Orders, positions, trades, quotes and accounts all arrive
 * asynchronously, so nothing is asserted right after acting. SendOrderAsync waits for routes,
 * builds the order from EquityOrderEntryModel.Default and captures its client order id from
 * OnNewOrder. Later checks find records by that id and then by the ticket number the server
 * assigns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using DradaLix.Framework.Messages;
using DradaLix.Platform;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Historical;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Models;
using DradaLix.Platform.Services;
using DradaLix.Shared;

using global::Platform.Tests.PlatformCore;

using Xunit;

namespace Platform.Tests.Equity
{
    /// <summary>
    /// The equity services as the program starts them: the container of CompositionContainerManager,
    /// PlatformTradingSession.StartSession, then a login against the trading server stand-in,
    /// started here on a free loopback port.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class EquityServicesTests : ContainerTests
    {
        /// <summary>
        /// The account that orders are sent on; position and trade checks match this name.
        /// </summary>
        private const string Account = "EQ-TRADER";

        public EquityServicesTests()
        {
            // Started in the constructor so each test's instance has a running session before
            // LoginAsync.
            this.TradingSession.StartSession();
        }

        [Fact]
        public async Task AnOrderFillsAndShowsInOrdersPositionsTradesAndActivity()
        {
            await this.LoginAsync("trader");

            var clientOrderId = await this.SendOrderAsync("AAPL", EquityOrderType.Market, 0, 100);

            var orders = Get<EquityOrdersService>();
            // The id is known at once, but the record only turns Filled once the server reports
            // the fill, so the test polls for that state.
            await WaitUntil(() => orders.Records.Items.Any(order => order.ClientOrderId == clientOrderId && order.Status == OrderStatus.Filled));
            // Single also checks that the service keeps one record per client order id.
            var filled = orders.Records.Items.Single(order => order.ClientOrderId == clientOrderId);
            Assert.Equal(100, filled.FilledShares);
            // Position, trade and activity come through separate services and may arrive in any
            // order, so each gets its own wait; trade and activity are matched to the order by its
            // ticket number, the activity as a string.
            await WaitUntil(() => Get<EquityPositionService>().Records.Items
                .Any(position => position.AccountName == Account && position.Symbol == "AAPL" && position.Shares == 100 && position.Side == EquityOrderSide.Buy));
            await WaitUntil(() => Get<EquityTradeService>().Records.Items
                .Any(trade => trade.TicketNo == filled.TicketNo && trade.Account == Account && trade.ExecShares == 100 && trade.ExecPrice > 0));
            await WaitUntil(() => Get<IEquityActivityService>().Records.Items
                .Any(activity => activity.OrderId == filled.TicketNo.ToString() && activity.Status == OrderStatus.ExecutedFully));
        }

        [Fact]
        public async Task AWorkingLimitOrderCancels()
        {
            await this.LoginAsync("trader");

            // A buy limit far below the market rests.
            var clientOrderId = await this.SendOrderAsync("MSFT", EquityOrderType.Limit, 1, 10);
            var orders = Get<EquityOrdersService>();
            // Pending is the status of the order once it is resting.
            await WaitUntil(() => orders.Records.Items.Any(order => order.ClientOrderId == clientOrderId && order.Status == OrderStatus.Pending));
            var working = orders.Records.Items.Single(order => order.ClientOrderId == clientOrderId);

            // The cancel names the order by both server ticket and client id, along with account
            // and symbol.
            Get<EquityOrderExecutionService>().SendCancelOrder(working.TicketNo, clientOrderId, Account, "MSFT");

            // The wait reads the same record object fetched above, so the service must update that
            // record in place for this to pass.
            await WaitUntil(() => working.Status == OrderStatus.Cxled);
            Assert.Equal(0, working.FilledShares);
        }

        [Fact]
        public async Task ASubscribedSymbolUpdatesItsLevel1AndBook()
        {
            await this.LoginAsync("trader");
            var requests = Get<IEquityMarketRequestsService>();
            // Subscribing needs the market requests service to be available first.
            await WaitUntil(() => requests.IsAvailable);
            var stockManager = Get<EquityMarketStockManager>();
            var stockInfo = new StockInfo("NVDA", string.Empty);

            // The test instance is the subscriber; Unsubscribe in finally passes the same
            // subscriber, info and type so the subscription is released even when a wait times
            // out.
            var stock = stockManager.Subscribe(this, stockInfo, EquitySubscriptionDataType.All);
            try
            {
                // Waits for a last price and a bid and ask that are not crossed.
                await WaitUntil(() => stock.Level1Data.Last > 0
                                      && stock.Level1Data.BboBidPrice > 0
                                      && stock.Level1Data.BboAskPrice > stock.Level1Data.BboBidPrice);
                await WaitUntil(() => stock.OrderBookCache.BidRecords.Count > 0 && stock.OrderBookCache.AskRecords.Count > 0);
                // Across the whole book, the highest bid must sit below the lowest ask.
                Assert.True(stock.OrderBookCache.BidRecords.Items.Max(level => level.Price) < stock.OrderBookCache.AskRecords.Items.Min(level => level.Price));
            }
            finally
            {
                stockManager.Unsubscribe(this, stockInfo, EquitySubscriptionDataType.All);
            }
        }

        [Fact]
        public async Task TheMarketClockKeepsNewYorkTimeFromTheLogin()
        {
            var newYork = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");

            await this.LoginAsync("trader");

            // MarketTime must stay within five seconds of the local clock converted to New York
            // time, which allows for the login round trip and polling delay.
            await WaitUntil(() => Math.Abs((TimeManager.MarketTime - TimeZoneInfo.ConvertTime(DateTime.Now, newYork)).TotalSeconds) < 5);
        }

        [Fact]
        public async Task AHistoricalRequestReturnsBars()
        {
            await this.LoginAsync("trader");
            var stockManager = Get<EquityHistoricalStockManager>();
            // The subscriber's id doubles as the request id, which ties the response to this
            // subscriber.
            var subscriber = new HistorySubscriber<EquityHistoricalDataResponse>(IdGenerator.GenerateInt());
            stockManager.AddToSubscribers(subscriber);

            // Sent at once; while the historical channel is not yet receiving, the engine sends it
            // again when it is.
            var end = DateTime.Now;
            stockManager.SendHistoricalDataRequest(new EquityHistoricalDataRequest
            {
                RequestId = (int)subscriber.Id,
                Symbol = "SPY",
                BeginDateTime = end.AddHours(-2),
                EndDateTime = end,
                RequestType = EquityHistoryRequestType.Intraday,
                RequestTypeParam = EquityRequestTypeParam.OneMin,
            }, true);

            // Response completes when the matching response arrives; Timeout bounds the wait.
            var response = await subscriber.Response.Task.WaitAsync(Timeout);
            Assert.Equal(EquityHistoricalResponseCode.Success, response.ResponseCode);
            Assert.NotEmpty(response.BarList);
        }

        [Fact]
        public async Task TheLinkedAccountsAndTheCurrentAccountArrive()
        {
            // manager is the user with two linked accounts.
            await this.LoginAsync("manager");
            var accountService = Get<AccountService>();

            // The linked accounts and the current account can arrive separately, so both
            // conditions are polled together.
            await WaitUntil(() => accountService.LinkedAccounts.Count == 2 && accountService.CurrentAccount != null);

            // Sorted so the check does not depend on the order the accounts arrived in.
            Assert.Equal(new[] { "EQ-DEMO", "EQ-TRADER" }, accountService.LinkedAccounts.Keys.OrderBy(name => name));
            Assert.Contains(accountService.CurrentAccount, accountService.LinkedAccounts.Items);
            Assert.Equal("manager", accountService.CurrentUser.UserName);
        }

        /// <summary>
        /// Sends a buy order of the account through the order execution service, as the order entry
        /// does: on a route of the current account, once the routes have arrived.
        /// </summary>
        /// <returns>The order's client order id.</returns>
        private async Task<string> SendOrderAsync(string symbol, EquityOrderType orderType, double price, int shares)
        {
            var routesManager = Get<RoutesManager>();
            // The route list is empty until the routes configuration arrives after login, and an
            // order needs a destination.
            await WaitUntil(() => routesManager.CurrentRoutesConfiguration != null && routesManager.CurrentAccountAvailableRoutes.Count > 0);

            var order = EquityOrderEntryModel.Default;
            order.AccountName = Account;
            order.Symbol = symbol;
            // Any available route will do; the first one is taken.
            order.Destination = routesManager.CurrentAccountAvailableRoutes.Items.First();
            order.OrderType = orderType;
            order.Price = price;
            order.Shares = shares;

            var orderExecution = Get<EquityOrderExecutionService>();
            string clientOrderId = null;
            // clientOrderId is read after the using block ends, so the method relies on OnNewOrder
            // emitting during SendOrder; a later emission would leave it null.
            using (orderExecution.OnNewOrder.Subscribe(newOrder => clientOrderId = newOrder.ClientOrderId))
            {
                orderExecution.SendOrder(order);
            }

            return clientOrderId;
        }
    }
}
