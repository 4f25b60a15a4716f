namespace Platform.Tests.TradingServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;

    using DradaLix.Framework;
    using DradaLix.Framework.Messages;
    using DradaLix.Shared;
    using DradaLix.Shared.Enums;

    using Xunit;

    using TradingServerHost = global::TradingServer.TradingServerHost;

    /// <summary>
    /// The project's own session and clients against the trading server stand-in, started here on a
    /// free loopback port.
    /// </summary>
    public sealed class TradingServerTests : IDisposable
    {
        private readonly TradingServerHost server = new TradingServerHost(Path.Combine(AppContext.BaseDirectory, "TradingServer.users.json"), 0);

        private readonly DradaLixSession session = new DradaLixSession(default, ConnectionProtocol.TCP, PacketSerializationOption.Json);

        public TradingServerTests()
        {
            this.session.Initialize(default, null, true);
        }

        public void Dispose()
        {
            this.session.Disconnect();
            this.server.Dispose();
        }

        [Fact]
        public async Task LoginWithTheRightPasswordSucceedsWithTheUsersInfo()
        {
            var client = this.session.GetEquityExecutionDataClient();
            var success = Next(client.OnAuthenticationSuccessResponse);
            var loggedIn = Next(client.OnServerStateChanged.Where(state => state == ServerState.LoggedIn));

            this.session.TryConnect("trader", "trader", "127.0.0.1", this.server.Port);

            Assert.Equal("trader", (await success).UserInfo.UserName);
            await loggedIn;
            Assert.True(this.session.IsConnected);
        }

        [Fact]
        public async Task LoginWithAWrongPasswordFailsWithTheServersMessage()
        {
            var failure = Next(this.session.OnAuthenticationFailedResponse);

            this.session.TryConnect("trader", "wrong", "127.0.0.1", this.server.Port);

            Assert.Equal("Invalid user name or password.", (await failure).Message);
            Assert.False(this.session.IsConnected);
        }

        [Fact]
        public async Task AnOrderComesBackAsSendingPendingAndTrade()
        {
            var client = this.session.GetEquityExecutionDataClient();
            var seen = new List<string>();
            client.Events.OnSending.Subscribe(_ => seen.Add("Sending"));
            client.Events.OnPending.Subscribe(_ => seen.Add("Pending"));
            client.Events.OnTrade.Subscribe(_ => seen.Add("Trade"));
            var trade = Next(client.Events.OnTrade);
            await this.LogIn(client.OnServerStateChanged, ServerState.LoggedIn);

            client.PlaceOrder(new NewEquityOrder
            {
                AccountName = "EQ-TRADER", ClientOrderId = "order-1", Symbol = "AAPL", Side = EquityOrderSide.Buy,
                OrderType = EquityOrderType.Market, TimeInForce = EquityTimeInForce.Day, Shares = 100, Route = "SMART",
            });

            var filled = await trade;
            Assert.Equal(new[] { "Sending", "Pending", "Pending", "Trade" }, seen);
            Assert.Equal(("order-1", "EQ-TRADER", 100, 0), (filled.ClientOrderId, filled.AccountName, filled.ExecShares, filled.RemainShares));
            Assert.True(filled.ExecPrice > 0);
        }

        [Fact]
        public async Task AMarketDataSubscriptionBringsAQuote()
        {
            var client = this.session.GetEquityMarketDataClient();
            var quote = Next(client.Events.OnQuote);
            await this.LogIn(client.OnServerStateChanged, ServerState.Connected);

            client.SendMarketDataRequest(new EquityMarketDataRequest
            {
                Symbol = "AAPL", SubscriptionAction = EquitySubscriptionAction.Subscribe, DataType = EquitySubscriptionDataType.All,
            });

            var received = await quote;
            Assert.Equal("AAPL", received.Symbol);
            Assert.True(received.Price > 0);
        }

        private async Task LogIn(IObservable<ServerState> states, ServerState ready)
        {
            var reached = Next(states.Where(state => state == ready));
            this.session.TryConnect("trader", "trader", "127.0.0.1", this.server.Port);
            await reached;
        }

        private static Task<T> Next<T>(IObservable<T> stream)
        {
            return stream.Timeout(TimeSpan.FromSeconds(10)).FirstAsync().ToTask();
        }
    }
}
