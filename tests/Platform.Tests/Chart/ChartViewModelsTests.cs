namespace Platform.Tests.Chart
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;

    using DradaLix.Chart.Common.Alerts;
    using DradaLix.Framework.Messages;
    using DradaLix.Platform.Equity.Market;

    using global::Platform.Shared.Enums;
    using global::Platform.Shared.Managers;
    using global::Platform.Shared.Services;
    using global::Platform.Tests.PlatformCore;
    using global::Platform.ViewModels.Chart.Enums;
    using global::Platform.ViewModels.Chart.Services;
    using global::Platform.ViewModels.Chart.ViewModels;
    using global::Platform.ViewModels.Chart.ViewModels.Alerts;

    using Xunit;

    /// <summary>
    /// The equity chart and alert view models as the chart views get them: from the program's
    /// container (CompositionContainerManager), after PlatformTradingSession.StartSession and a
    /// login against the trading server stand-in, started here on a free loopback port.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class ChartViewModelsTests : ContainerTests
    {
        private readonly NotificationRecorder notifications = new NotificationRecorder();

        private readonly ConfirmationAnswer confirmation = new ConfirmationAnswer();

        public ChartViewModelsTests()
        {
            CompositionContainerManager.Instance.ComposeExportedValue<INotificationService>(this.notifications);
            CompositionContainerManager.Instance.ComposeExportedValue<IConfirmationService>(this.confirmation);
            this.TradingSession.StartSession();
        }

        [Fact]
        public async Task TheEquityChartHoldsTheHistoryOfItsSymbolAndTimeFrameAndAPrintUpdatesTheLastBar()
        {
            await this.LoginAsync();
            var chart = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();

            chart.ChangeSymbol("spy");
            await WaitUntil(() => chart.Bars.Count > 1);

            Assert.Equal("SPY", chart.Settings.Stock);
            Assert.Equal("SPY", chart.HistoricalBars.Stock.Symbol);
            Assert.All(chart.Bars.Zip(chart.Bars.Skip(1)), pair => Assert.Equal(TimeSpan.FromMinutes(1), pair.Second.Time - pair.First.Time));

            chart.Period = DatePeriodEnum.FiveMinutes;
            await WaitUntil(() => chart.Bars.Count > 1 && chart.Bars[1].Time - chart.Bars[0].Time == TimeSpan.FromMinutes(5));
            Assert.All(chart.Bars.Zip(chart.Bars.Skip(1)), pair => Assert.Equal(TimeSpan.FromMinutes(5), pair.Second.Time - pair.First.Time));

            var loadedVersion = chart.HistoricalBars.Version;
            EquityPrint print = null;
            using (Get<EquityMarketStockManager>().GetStock("SPY").Print.Subscribe(each => print = each))
            {
                await WaitUntil(() => print != null && chart.HistoricalBars.Version > loadedVersion && chart.Bars[^1].Close == print.Price);
            }

            var last = chart.Bars[^1];
            Assert.Equal(new DateTime(print.Time.Ticks / TimeSpan.FromMinutes(5).Ticks * TimeSpan.FromMinutes(5).Ticks), last.Time);
            Assert.True(last.Low <= print.Price && print.Price <= last.High);
        }

        [Fact]
        public async Task TheCryptoChartHoldsTheHistoryOfItsSymbol()
        {
            await this.LoginAsync();
            var chart = Get<ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>>();

            chart.ChangeSymbol("BTCUSD");
            await WaitUntil(() => chart.Bars.Count > 1);

            Assert.Equal(TradingType.Crypto, chart.TradingType);
            Assert.Equal("BTCUSD", chart.HistoricalBars.Stock.Symbol);
            Assert.All(chart.Bars, bar => Assert.True(bar.Low <= bar.Close && bar.Close <= bar.High));
        }

        [Fact]
        public async Task AnAlertAddedThroughTheAddAlertViewModelIsListedByTheAlertManagerAndRemovedAgain()
        {
            await this.LoginAsync();
            var addAlert = Get<AddAlertViewModel<EquityChartAlertService, double>>();
            var manager = Get<AlertManagerViewModel<EquityChartAlertService, double>>();
            var closed = false;
            addAlert.CloseView += () => closed = true;

            addAlert.Alert.Symbol = "aapl";
            addAlert.Alert.Price = 100000;
            addAlert.AddAlert();

            var listed = Assert.Single(manager.Alerts);
            Assert.Equal("AAPL", listed.Symbol);
            Assert.Equal(100000, listed.Price);
            Assert.False(listed.IsClosed);
            Assert.True(closed);
            // While the alert is open its symbol's prints are followed.
            Assert.NotNull(Get<EquityMarketStockManager>().GetStock("AAPL"));

            manager.SelectedAlert = listed;
            manager.RemoveAlert();

            Assert.Empty(manager.Alerts);
            Assert.Null(Get<EquityMarketStockManager>().GetStock("AAPL"));
        }

        [Fact]
        public async Task AnOrderAlertWithoutSharesIsRefusedWithAMessageAndNotAdded()
        {
            await this.LoginAsync();
            var addAlert = Get<AddAlertViewModel<EquityChartAlertService, double>>();

            addAlert.Alert.Symbol = "MSFT";
            addAlert.Alert.Price = 400;
            addAlert.Alert.AlertType = AlertType.Buy;
            addAlert.Alert.Destination = "SMART";
            addAlert.AddAlert();

            Assert.Empty(Get<AlertManagerViewModel<EquityChartAlertService, double>>().Alerts);
            Assert.Equal("An alert that sends an order needs shares and a destination.", Assert.Single(this.notifications.Shown).Text);
        }

        [Fact]
        public async Task ClosingAChartRemovesTheAlertsOfItsSymbolOnlyWhenTheUserConfirms()
        {
            await this.LoginAsync();
            var chart = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();
            var manager = Get<AlertManagerViewModel<EquityChartAlertService, double>>();
            chart.ChangeSymbol("IBM");
            foreach (var (symbol, price) in new[] { ("IBM", 1000d), ("IBM", 1d), ("TSLA", 5000d) })
            {
                var addAlert = Get<AddAlertViewModel<EquityChartAlertService, double>>();
                addAlert.Alert.Symbol = symbol;
                addAlert.Alert.Price = price;
                addAlert.AddAlert();
            }

            this.confirmation.Answer = false;
            chart.RemoveAlertsWithConfirmation(true);
            Assert.Equal(3, manager.Alerts.Count);

            this.confirmation.Answer = true;
            chart.RemoveAlertsWithConfirmation(true);
            Assert.Equal("TSLA", Assert.Single(manager.Alerts).Symbol);
            Assert.Equal(2, this.confirmation.Asked);
        }

        /// <summary>
        /// The user's answer to every confirmation box.
        /// </summary>
        private sealed class ConfirmationAnswer : IConfirmationService
        {
            public bool Answer { get; set; }

            public int Asked { get; private set; }

            public bool ShowConfirmationBox(string caption, string text)
            {
                Asked++;
                return Answer;
            }

            public bool ShowOrderConfirmationBox(string text)
            {
                return ShowConfirmationBox(string.Empty, text);
            }

            public Func<bool> CreateConfirmationBox(string caption, string text)
            {
                return () => ShowConfirmationBox(caption, text);
            }
        }
    }
}
