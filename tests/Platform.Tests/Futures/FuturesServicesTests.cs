/*
 * Runs the futures services end to end as the MEF container gives them. The constructor
 * initializes SessionManager, makes sure an IAuthenticationService export exists, and creates the
 * futures account management engine and initializes the execution, market data and historical
 * engines before any login. Each test logs in, waits for the futures account to become current,
 * then sends orders, subscribes to quotes, requests history or lists accounts. It waits for the
 * outcome to appear in the services' record caches. The futures services take the shared crypto
 * model types here: CryptoOrderType, CryptoOrderSide, CryptoSubscriptionDataType and
 * CryptoHistoricalDataRequest.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;

using DradaLix.Framework.Messages;
using DradaLix.Platform;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Futures.Execution;
using DradaLix.Platform.Futures.Historical;
using DradaLix.Platform.Futures.Management;
using DradaLix.Platform.Futures.Market;
using DradaLix.Platform.Futures.Models.ExecutionData;
using DradaLix.Platform.Models;
using DradaLix.Platform.Shared.Services;
using DradaLix.Shared;

using global::Platform.Shared.Managers;
using global::Platform.Tests.PlatformCore;

using Xunit;

namespace Platform.Tests.Futures
{
    /// <summary>
    /// The futures services as the program's MEF container gives them, against the trading server
    /// stand-in started here on a free loopback port: the futures engines are started before the
    /// login, as the trading session starts them, and the user "trader" trades its futures account.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class FuturesServicesTests : ContainerTests
    {
        /// <summary>
        /// LoginAsync waits for exactly this account name to become current, and orders and
        /// position checks use it.
        /// </summary>
        private const string Account = "FU-TRADER";

        private const string Symbol = "ESM5";

        /// <summary>
        /// Orders, subscriptions and history requests all name this exchange along with the symbol.
        /// </summary>
        private const string Exchange = "CME";

        /// <summary>
        /// Every data kind of a subscription (the subscription manager keeps four kinds, mask 15);
        /// the enum names none of them.
        /// </summary>
        private const CryptoSubscriptionDataType AllData = (CryptoSubscriptionDataType)15;

        public FuturesServicesTests()
        {
            Get<SessionManager>().Initialize(default, default);

            // In the program the QuoteMedia sign-in (011) exports IAuthenticationService; without
            // it in the container, its base AuthenticationService serves the management engine.
            if (!CompositionContainerManager.Instance.GetExports<IAuthenticationService>().Any())
            {
                // ComposeExportedValue registers the container's AuthenticationService instance
                // under the interface, so imports of IAuthenticationService resolve to it. The Any
                // check keeps a second export out when the shared container already has one.
                CompositionContainerManager.Instance.ComposeExportedValue<IAuthenticationService>(Get<AuthenticationService>());
            }

            // Resolving the account management engine is what creates it. Unlike the three engines
            // that follow, it has no Initialize call here.
            Get<FuturesAccountManagementDataEngine>();
            Get<FuturesExecutionDataEngine>().Initialize();
            Get<FuturesMarketDataEngine>().Initialize();
            Get<FuturesHistoricalDataEngine>().Initialize();
        }

        [Fact]
        public async Task AMarketOrderFillsAndShowsInOrdersPositionsExposureTradesAndActivity()
        {
            await this.LoginAsync();
            var orders = Get<FuturesOrdersService>();

            // The returned client order id is the only key tying the records below back to this
            // order.
            var clientOrderId = this.SendOrder(CryptoOrderType.Market, 0, 2);

            // Records fill in as server messages arrive, so each check polls with WaitUntil rather
            // than asserting once.
            await WaitUntil(() => orders.Records.Items.Any(order => order.ClientOrderId == clientOrderId && order.Status == OrderStatus.Filled));
            var filled = orders.Records.Items.Single(order => order.ClientOrderId == clientOrderId);
            Assert.Equal(2, filled.FilledShares);
            await WaitUntil(() => Get<FuturesPositionService>().Records.Items
                .Any(position => position.AccountName == Account && position.Symbol == Symbol && position.Shares == 2 && position.Side == CryptoOrderSide.Buy));
            // Only the existence of an exposure row for the account and symbol is checked, not its
            // amounts.
            await WaitUntil(() => Get<FuturesExposureService>().Records.Items
                .Any(exposure => exposure.AccountName == Account && exposure.Symbol == Symbol));
            await WaitUntil(() => Get<FuturesTradeService>().Records.Items
                .Any(trade => trade.TicketNo == filled.TicketNo && trade.Account == Account && trade.ExecShares == 2));
            // Activity rows carry the order's ticket number as text in OrderId, so the filled
            // order's ticket is converted to match.
            await WaitUntil(() => Get<FuturesActivityService>().Records.Items
                .Any(activity => activity.OrderId == filled.TicketNo.ToString() && activity.Status == OrderStatus.Filled));
        }

        [Fact]
        public async Task AWorkingOrderCancels()
        {
            await this.LoginAsync();
            var orders = Get<FuturesOrdersService>();

            // A buy limit far below the market rests.
            var clientOrderId = this.SendOrder(CryptoOrderType.Limit, 1, 1);
            // The cancel needs the ticket number, which the record holds once the order is
            // Pending. That is why the wait comes first.
            await WaitUntil(() => orders.Records.Items.Any(order => order.ClientOrderId == clientOrderId && order.Status == OrderStatus.Pending));
            var working = orders.Records.Items.Single(order => order.ClientOrderId == clientOrderId);

            // The cancel is built from the ticket, client order id, account and symbol directly,
            // not from a record.
            Get<FuturesOrderExecutionService>().SendCancelOrder(working.TicketNo, clientOrderId, Account, Symbol);

            // The test watches the record instance taken earlier. It relies on the cache updating
            // that row in place rather than replacing it.
            await WaitUntil(() => working.Status == OrderStatus.Cancelled);
            Assert.Equal(0, working.FilledShares);
        }

        [Fact]
        public async Task AFuturesSymbolSubscribedThroughItsRequestsServiceGetsItsQuotesOnTheFuturesEngine()
        {
            await this.LoginAsync();
            var stockManager = Get<FuturesMarketStockManager>();

            // The returned object's Level1Data fills as quotes arrive. The finally block
            // unsubscribes with an equal StockInfo, so the shared manager keeps no subscription
            // for this test object.
            var stock = stockManager.Subscribe(this, new StockInfo(Symbol, Exchange), AllData);
            try
            {
                // A positive bid below the ask means a real two-sided quote arrived, not the
                // object's initial values.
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
            var stockManager = Get<FuturesHistoricalStockManager>();
            // The request is built with the subscriber's id, cast to int, so the response can be
            // matched back to this subscriber.
            var subscriber = new HistorySubscriber<CryptoHistoricalDataResponse>(IdGenerator.GenerateInt());
            stockManager.AddToSubscribers(subscriber);

            var end = DateTime.Now;
            // The request covers the last hour before now. The final argument is passed as false
            // here.
            stockManager.SendHistoricalDataRequest(new CryptoHistoricalDataRequest((int)subscriber.Id)
            {
                Symbol = Symbol,
                Exchange = Exchange,
                BeginDateTime = end.AddHours(-1),
                EndDateTime = end,
            }, false);

            // Timeout comes from the base class. WaitAsync throws a TimeoutException if no
            // response arrives by then.
            var response = await subscriber.Response.Task.WaitAsync(Timeout);
            Assert.Equal(CryptoHistoricalResponseCode.Success, response.ResponseCode);
            Assert.NotEmpty(response.BarList);
        }

        [Fact]
        public async Task AManagerGetsEveryFuturesAccountAndTheUsersLinksToThem()
        {
            await this.LoginAsync("manager");
            var accountsManagement = Get<FuturesAccountsManagementService>();

            // Both lists load after login, so the test polls until the manager sees trader's
            // account among all accounts and among the accounts assigned to trader.
            await WaitUntil(() => accountsManagement.AllAccounts.Items.Contains(Account)
                                  && accountsManagement.SelectAssignedAccountsForUser("trader").Contains(Account));
        }

        /// <summary>
        /// Logs the user in and waits until its futures account is the current one, which comes
        /// after every futures channel has reached its state.
        /// </summary>
        protected override async Task LoginAsync(string user = "trader")
        {
            await base.LoginAsync(user);

            var accountService = Get<FuturesAccountService>();
            // The test waits on the exact account name, so a login that made some other account
            // current would time out here.
            await WaitUntil(() => accountService.CurrentAccount?.AccountName == Account);
        }

        /// <summary>
        /// Sends a buy order of the current account through the order execution service.
        /// </summary>
        /// <returns>The order's client order id.</returns>
        private string SendOrder(CryptoOrderType orderType, decimal price, decimal shares)
        {
            var orderExecution = Get<FuturesOrderExecutionService>();
            var order = FuturesOrderEntryModel.Default;
            // The order takes whichever account is current, which LoginAsync has made Account.
            order.AccountName = Get<FuturesAccountService>().CurrentAccount.AccountName;
            order.Symbol = Symbol;
            order.Exchange = Exchange;
            order.OrderType = orderType;
            order.Price = price;
            order.Shares = shares;

            string clientOrderId = null;
            // The subscription lasts only while SendOrder runs, so the id is captured only if
            // OnNewOrder fires within that call. Otherwise null is returned.
            using (orderExecution.OnNewOrder.Subscribe(newOrder => clientOrderId = newOrder.ClientOrderId))
            {
                orderExecution.SendOrder(order);
            }

            return clientOrderId;
        }
    }
}
