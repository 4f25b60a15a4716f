namespace Platform.Tests.Futures
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using DradaLix.Framework.Messages;
    using DradaLix.Platform;
    using DradaLix.Platform.Common.Interfaces;
    using DradaLix.Platform.Enums;
    using DradaLix.Platform.Futures.Execution;
    using DradaLix.Platform.Futures.Historical;
    using DradaLix.Platform.Futures.Management;
    using DradaLix.Platform.Futures.Market;
    using DradaLix.Platform.Futures.Models.ExecutionData;
    using DradaLix.Platform.Models;
    using DradaLix.Platform.Shared.Interfaces;
    using DradaLix.Platform.Shared.Services;
    using DradaLix.Shared;

    using global::Platform.Shared.Managers;
    using global::Platform.Tests.PlatformCore;

    using Xunit;

    using TradingServerHost = global::TradingServer.TradingServerHost;

    /// <summary>
    /// The futures services as the program's MEF container gives them, against the trading server
    /// stand-in started here on a free loopback port: the futures engines are started before the
    /// login, as the trading session starts them, and the user "trader" trades its futures account.
    /// </summary>
    [Collection(FuturesServicesCollection.Name)]
    public sealed class FuturesServicesTests : IDisposable
    {
        private const string Account = "FU-TRADER";

        private const string Symbol = "ESM5";

        private const string Exchange = "CME";

        /// <summary>
        /// Every data kind of a subscription (the subscription manager keeps four kinds, mask 15);
        /// the enum names none of them.
        /// </summary>
        private const CryptoSubscriptionDataType AllData = (CryptoSubscriptionDataType)15;

        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

        private readonly TradingServerHost server;

        private readonly CompositionContainer container;

        private readonly SessionManager sessionManager;

        public FuturesServicesTests()
        {
            AuthenticationServiceTests.TrustServerCertificate();
            this.server = new TradingServerHost(Path.Combine(AppContext.BaseDirectory, "TradingServer.users.json"), 0);

            CompositionContainerManager.Initialize();
            this.container = CompositionContainerManager.Instance;
            this.sessionManager = this.container.GetExportedValue<SessionManager>();
            this.sessionManager.Initialize(default, default);

            // In the program the QuoteMedia sign-in (011) exports IAuthenticationService; without
            // it in the container, its base AuthenticationService serves the management engine.
            if (!this.container.GetExports<IAuthenticationService>().Any())
            {
                this.container.ComposeExportedValue<IAuthenticationService>(this.container.GetExportedValue<AuthenticationService>());
            }

            this.container.GetExportedValue<FuturesAccountManagementDataEngine>();
            this.container.GetExportedValue<FuturesExecutionDataEngine>().Initialize();
            this.container.GetExportedValue<FuturesMarketDataEngine>().Initialize();
            this.container.GetExportedValue<FuturesHistoricalDataEngine>().Initialize();
        }

        public void Dispose()
        {
            this.sessionManager.Session.Disconnect();
            this.server.Dispose();
            this.container.Dispose();
        }

        [Fact]
        public async Task AMarketOrderFillsAndShowsInOrdersPositionsExposureTradesAndActivity()
        {
            await this.LoginAsync();
            var orders = this.container.GetExportedValue<FuturesOrdersService>();

            var clientOrderId = this.SendOrder(CryptoOrderType.Market, 0, 2);

            await WaitUntil(() => orders.Records.Items.Any(order => order.ClientOrderId == clientOrderId && order.Status == OrderStatus.Filled));
            var filled = orders.Records.Items.Single(order => order.ClientOrderId == clientOrderId);
            Assert.Equal(2, filled.FilledShares);
            await WaitUntil(() => this.container.GetExportedValue<FuturesPositionService>().Records.Items
                .Any(position => position.AccountName == Account && position.Symbol == Symbol && position.Shares == 2 && position.Side == CryptoOrderSide.Buy));
            await WaitUntil(() => this.container.GetExportedValue<FuturesExposureService>().Records.Items
                .Any(exposure => exposure.AccountName == Account && exposure.Symbol == Symbol));
            await WaitUntil(() => this.container.GetExportedValue<FuturesTradeService>().Records.Items
                .Any(trade => trade.TicketNo == filled.TicketNo && trade.Account == Account && trade.ExecShares == 2));
            await WaitUntil(() => this.container.GetExportedValue<FuturesActivityService>().Records.Items
                .Any(activity => activity.OrderId == filled.TicketNo.ToString() && activity.Status == OrderStatus.Filled));
        }

        [Fact]
        public async Task AWorkingOrderCancels()
        {
            await this.LoginAsync();
            var orders = this.container.GetExportedValue<FuturesOrdersService>();

            // A buy limit far below the market rests.
            var clientOrderId = this.SendOrder(CryptoOrderType.Limit, 1, 1);
            await WaitUntil(() => orders.Records.Items.Any(order => order.ClientOrderId == clientOrderId && order.Status == OrderStatus.Pending));
            var working = orders.Records.Items.Single(order => order.ClientOrderId == clientOrderId);

            this.container.GetExportedValue<FuturesOrderExecutionService>().SendCancelOrder(working.TicketNo, clientOrderId, Account, Symbol);

            await WaitUntil(() => working.Status == OrderStatus.Cancelled);
            Assert.Equal(0, working.FilledShares);
        }

        [Fact]
        public async Task AFuturesSymbolSubscribedThroughItsRequestsServiceGetsItsQuotesOnTheFuturesEngine()
        {
            await this.LoginAsync();
            var stockManager = this.container.GetExportedValue<FuturesMarketStockManager>();

            var stock = stockManager.Subscribe(this, new StockInfo(Symbol, Exchange), AllData);
            try
            {
                await WaitUntil(() => stock.Level1Data.BboBidPrice > 0 && stock.Level1Data.BboAskPrice > stock.Level1Data.BboBidPrice);
            }
            finally
            {
                stockManager.Unsubscribe(this, new StockInfo(Symbol, Exchange), AllData);
            }
        }

        [Fact]
        public async Task HistoryReturnsBars()
        {
            await this.LoginAsync();
            var stockManager = this.container.GetExportedValue<FuturesHistoricalStockManager>();
            var subscriber = new HistorySubscriber(IdGenerator.GenerateInt());
            stockManager.AddToSubscribers(subscriber);

            var end = DateTime.Now;
            stockManager.SendHistoricalDataRequest(new CryptoHistoricalDataRequest((int)subscriber.Id)
            {
                Symbol = Symbol,
                Exchange = Exchange,
                BeginDateTime = end.AddHours(-1),
                EndDateTime = end,
            }, false);

            var response = await subscriber.Response.Task.WaitAsync(Timeout);
            Assert.Equal(CryptoHistoricalResponseCode.Success, response.ResponseCode);
            Assert.NotEmpty(response.BarList);
        }

        [Fact]
        public async Task AManagerGetsEveryFuturesAccountAndTheUsersLinksToThem()
        {
            await this.LoginAsync("manager");
            var accountsManagement = this.container.GetExportedValue<FuturesAccountsManagementService>();

            await WaitUntil(() => accountsManagement.AllAccounts.Items.Contains(Account)
                                  && accountsManagement.SelectAssignedAccountsForUser("trader").Contains(Account));
        }

        /// <summary>
        /// Logs the user in and waits until its futures account is the current one, which comes
        /// after every futures channel has reached its state.
        /// </summary>
        private async Task LoginAsync(string userName = "trader")
        {
            var result = await this.container.GetExportedValue<AuthenticationService>().Login(userName, userName, "127.0.0.1", this.server.Port).WaitAsync(Timeout);
            Assert.True(result.IsSuccess, result.Message);

            var accountService = this.container.GetExportedValue<FuturesAccountService>();
            await WaitUntil(() => accountService.CurrentAccount?.AccountName == Account);
        }

        /// <summary>
        /// Sends a buy order of the current account through the order execution service.
        /// </summary>
        /// <returns>The order's client order id.</returns>
        private string SendOrder(CryptoOrderType orderType, decimal price, decimal shares)
        {
            var orderExecution = this.container.GetExportedValue<FuturesOrderExecutionService>();
            var order = FuturesOrderEntryModel.Default;
            order.AccountName = this.container.GetExportedValue<FuturesAccountService>().CurrentAccount.AccountName;
            order.Symbol = Symbol;
            order.Exchange = Exchange;
            order.OrderType = orderType;
            order.Price = price;
            order.Shares = shares;

            string clientOrderId = null;
            using (orderExecution.OnNewOrder.Subscribe(newOrder => clientOrderId = newOrder.ClientOrderId))
            {
                orderExecution.SendOrder(order);
            }

            return clientOrderId;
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

        /// <summary>
        /// A chart's place: the owner of historical requests with its id.
        /// </summary>
        private sealed class HistorySubscriber : IHistoricalDataSubscriber<CryptoHistoricalDataResponse>
        {
            public HistorySubscriber(long id)
            {
                this.Id = id;
            }

            public long Id { get; }

            public TaskCompletionSource<CryptoHistoricalDataResponse> Response { get; } = new TaskCompletionSource<CryptoHistoricalDataResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

            public void HistoricalDataResponse(CryptoHistoricalDataResponse response)
            {
                this.Response.TrySetResult(response);
            }
        }
    }

    /// <summary>
    /// The tests that build the program's container: CompositionContainerManager holds one static
    /// container, so they run apart from every other test.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class FuturesServicesCollection
    {
        public const string Name = "Futures services";
    }
}
