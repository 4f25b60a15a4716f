using System;
using System.Linq;
using System.Threading.Tasks;

using DradaLix.Framework.Messages;
using DradaLix.Platform;
using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Crypto.Historical;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Models.ExecutionData;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Models;
using DradaLix.Platform.Unified.Execution;
using DradaLix.Shared;

using global::Platform.Tests.PlatformCore;

using Xunit;

namespace Platform.Tests.Crypto
{
    /// <summary>
    /// The crypto and unified services as the program starts them: the container of
    /// CompositionContainerManager, PlatformTradingSession.StartSession, then a login of "trader"
    /// against the trading server stand-in, started here on a free loopback port.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class CryptoServicesTests : ContainerTests
    {
        private const string Account = "CR-TRADER";

        private const string Symbol = "BTCUSD";

        /// <summary>
        /// Every data kind of a subscription (the subscription manager keeps four kinds, mask 15);
        /// the enum names none of them.
        /// </summary>
        private const CryptoSubscriptionDataType AllData = (CryptoSubscriptionDataType)15;

        public CryptoServicesTests()
        {
            this.TradingSession.StartSession();
        }

        [Fact]
        public async Task AnOrderFillsAndShowsInOrdersPositionsAndTradesAndItsPositionCloses()
        {
            await this.LoginAsync();

            var clientOrderId = await SendOrderAsync(CryptoOrderType.Market, 0, 2);

            var orders = Get<CryptoOrdersService>();
            await WaitUntil(() => orders.Records.Items.Any(order => order.ClientOrderId == clientOrderId && order.Status == OrderStatus.Filled));
            var filled = orders.Records.Items.Single(order => order.ClientOrderId == clientOrderId);
            Assert.Equal(2, filled.FilledShares);
            await WaitUntil(() => Get<CryptoPositionService>().Records.Items
                .Any(position => position.AccountName == Account && position.Symbol == Symbol && position.Shares == 2 && position.Side == CryptoOrderSide.Buy));
            await WaitUntil(() => Get<CryptoTradeService>().Records.Items
                .Any(trade => trade.TicketNo == filled.TicketNo && trade.Account == Account && trade.ExecShares == 2));
            await WaitUntil(() => Get<ICryptoActivityService>().Records.Items
                .Any(activity => activity.OrderId == filled.TicketNo.ToString() && activity.Status == OrderStatus.Executed));

            // The positions grid closes it with an opposite order.
            var position = Get<CryptoPositionService>().Records.Items.Single(record => record.AccountName == Account && record.Symbol == Symbol);
            Get<CryptoOrderExecutionService>().SendClosePositionMessage(position, true);
            await WaitUntil(() => position.Shares == 0);
        }

        [Fact]
        public async Task AWorkingOrderCancels()
        {
            await this.LoginAsync();

            // A buy limit far below the market rests.
            var clientOrderId = await SendOrderAsync(CryptoOrderType.Limit, 1, 1);
            var pendings = Get<CryptoPendingService>();
            await WaitUntil(() => pendings.Records.Items.Any(pending => pending.ClientOrderId == clientOrderId));
            var working = Get<CryptoOrdersService>().Records.Items.Single(order => order.ClientOrderId == clientOrderId);

            // As the pendings grid cancels it.
            Get<CryptoOrderExecutionService>().SendCancelPendingOrderMessage(pendings.Records.Items.Single(pending => pending.ClientOrderId == clientOrderId));

            // The record takes the Canceled status before its counts, so both are awaited.
            await WaitUntil(() => working.Status == OrderStatus.Canceled && working.FilledShares == 0 && working.RemainShares == 1);
            await WaitUntil(() => pendings.Records.Items.All(pending => pending.ClientOrderId != clientOrderId));
        }

        [Fact]
        public async Task AnOrderWithNoSharesIsRefusedWithItsMessage()
        {
            await this.LoginAsync();
            var orderExecution = Get<CryptoOrderExecutionService>();
            CryptoOrderError refusal = null;

            string refusedId;
            using (orderExecution.OnOrderError.Subscribe(error => refusal = error))
            {
                refusedId = await SendOrderAsync(CryptoOrderType.Limit, 100, 0);
            }

            Assert.Equal(refusedId, refusal?.ClientOrderId);
            Assert.Equal("Invalid Shares Count.", refusal.Message);
            Assert.Equal(OrderStatus.Warning, Get<CryptoOrdersService>().Records.Items.Single(order => order.ClientOrderId == refusedId).Status);
            Assert.Contains(Get<ICryptoActivityService>().Records.Items, activity => activity.OrderId == refusedId && activity.Status == OrderStatus.Error);
        }

        [Fact]
        public async Task ASymbolsBookAndQuotesArrive()
        {
            await this.LoginAsync();
            var requests = Get<CryptoMarketRequestsService>();
            await WaitUntil(() => requests.IsAvailable);
            var stockManager = Get<CryptoMarketStockManager>();
            var stockInfo = new StockInfo(Symbol, "COINBASE");

            var stock = stockManager.Subscribe(this, stockInfo, AllData);
            try
            {
                await WaitUntil(() => stock.Level1Data.BboBidPrice > 0 && stock.Level1Data.BboAskPrice > stock.Level1Data.BboBidPrice);
                // Level 0 is the best price of each side.
                await WaitUntil(() => stock.OrderBookCache.BidRecords.Items.Any(level => level.LevelIndex == 0)
                                      && stock.OrderBookCache.AskRecords.Items.Any(level => level.LevelIndex == 0));
                Assert.True(stock.OrderBookCache.BidRecords.Items.Max(level => level.Price) < stock.OrderBookCache.AskRecords.Items.Min(level => level.Price));
                await WaitUntil(() => stock.TimeAndSaleCache.TnSRecords.Count > 0);
            }
            finally
            {
                stockManager.Unsubscribe(this, stockInfo, AllData);
            }
        }

        [Fact]
        public async Task HistoryReturnsBars()
        {
            await this.LoginAsync();
            var stockManager = Get<CryptoHistoricalStockManager>();
            var subscriber = new HistorySubscriber<CryptoHistoricalDataResponse>(IdGenerator.GenerateInt());
            stockManager.AddToSubscribers(subscriber);

            // Sent at once; while the historical channel is not yet receiving, the engine sends it
            // again when it is.
            var end = DateTime.Now;
            stockManager.SendHistoricalDataRequest(new CryptoHistoricalDataRequest((int)subscriber.Id)
            {
                Symbol = Symbol,
                BeginDateTime = end.AddHours(-2),
                EndDateTime = end,
            }, true);

            var response = await subscriber.Response.Task.WaitAsync(Timeout);
            Assert.Equal(CryptoHistoricalResponseCode.Success, response.ResponseCode);
            Assert.NotEmpty(response.BarList);
        }

        [Fact]
        public async Task TheUnifiedActivityHoldsEquityAndCryptoRecordsNewestFirst()
        {
            await this.LoginAsync();
            var activity = Get<UnifiedActivityService>();
            Assert.Same(activity, Get<ICryptoActivityService>());
            Assert.Same(activity, Get<IEquityActivityService>());

            // The equity order is resting before the crypto order is sent, so each of its records
            // is older than every record of the crypto order.
            await SendEquityOrderAsync();
            await WaitUntil(() => activity.Records.Items.Any(record => record.MarketType == "Stocks" && record.Status == OrderStatus.Pending));
            await SendOrderAsync(CryptoOrderType.Limit, 1, 1);
            await WaitUntil(() => activity.Records.Items.Any(record => record.MarketType == "Cryptocurrencies" && record.Status == OrderStatus.Pending));

            var records = activity.Records.Items.ToList();
            Assert.Equal(new[] { "Cryptocurrencies", "Stocks" }, records.Select(record => record.MarketType).Distinct());
            Assert.Equal(records.OrderByDescending(record => record.ServerTime), records);
        }

        [Fact]
        public async Task AManagerGetsEveryCryptoAccountAndEachUsersLinks()
        {
            await this.LoginAsync("manager");
            var accountsManagement = Get<CryptoAccountsManagementService>();

            await WaitUntil(() => accountsManagement.AllAccounts.Count == 2 && accountsManagement.SelectAssignedAccountsForUser("trader").Count > 0);

            Assert.Equal(new[] { "CR-DEMO", "CR-TRADER" }, accountsManagement.AllAccounts.Items.OrderBy(name => name));
            Assert.Equal(new[] { "CR-TRADER" }, accountsManagement.SelectAssignedAccountsForUser("trader"));
            Assert.Equal(new[] { "CR-DEMO" }, accountsManagement.SelectNonassignedAccountsForUser("trader"));
        }

        /// <summary>
        /// Logs the user in (password = name) and waits for its first crypto account, which the
        /// management channel brings after the execution channel has loaded its history and routes.
        /// </summary>
        protected override async Task LoginAsync(string user = "trader")
        {
            await base.LoginAsync(user);

            var accountService = Get<CryptoAccountService>();
            await WaitUntil(() => accountService.CurrentAccount?.AccountName != null);
            Assert.Equal(user, accountService.CurrentUser.UserName);
        }

        /// <summary>
        /// Sends a buy order of the account through the order execution service, as the order ticket
        /// does: on an exchange of the current account, once the routes have arrived.
        /// </summary>
        /// <returns>The order's client order id.</returns>
        private static async Task<string> SendOrderAsync(CryptoOrderType orderType, decimal price, decimal shares)
        {
            var routesManager = Get<CryptoRoutesManager>();
            await WaitUntil(() => routesManager.CurrentAccountAvailableRoutes.Count > 0);

            var order = CryptoOrderEntryModel.Default;
            order.AccountName = Account;
            order.Symbol = Symbol;
            order.Exchange = routesManager.CurrentAccountAvailableRoutes.Items.First();
            order.OrderType = orderType;
            order.Price = price;
            order.Shares = shares;

            var orderExecution = Get<CryptoOrderExecutionService>();
            string clientOrderId = null;
            using (orderExecution.OnNewOrder.Subscribe(newOrder => clientOrderId = newOrder.ClientOrderId))
            {
                orderExecution.SendOrder(order);
            }

            return clientOrderId;
        }

        /// <summary>
        /// Sends a resting equity buy limit of the user's equity account.
        /// </summary>
        private static async Task SendEquityOrderAsync()
        {
            var routesManager = Get<RoutesManager>();
            await WaitUntil(() => routesManager.CurrentAccountAvailableRoutes.Count > 0);

            var order = EquityOrderEntryModel.Default;
            order.AccountName = "EQ-TRADER";
            order.Symbol = "AAPL";
            order.Destination = routesManager.CurrentAccountAvailableRoutes.Items.First();
            order.OrderType = EquityOrderType.Limit;
            order.Price = 1;
            order.Shares = 1;

            Get<EquityOrderExecutionService>().SendOrder(order);
        }
    }
}
