using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;

using DradaLix.Chart.Common.Alerts;
using DradaLix.Chart.Contents;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Framework;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Models.Serializations.Indicators;
using DradaLix.Chart.Services;
using DradaLix.Chart.Services.DataContracts;
using DradaLix.Chart.Themes.Oles.DarkBlue;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Market;

using global::Platform.Models;
using global::Platform.Shared.Enums;
using global::Platform.Shared.Managers;
using global::Platform.Shared.Services;
using global::Platform.Tests.PlatformCore;
using global::Platform.ViewModels.Chart.Enums;
using global::Platform.ViewModels.Chart.Services;
using global::Platform.ViewModels.Chart.ViewModels;
using global::Platform.ViewModels.Chart.ViewModels.Alerts;
using global::Platform.ViewModels.Chart.ViewModels.ChartData;
using global::Platform.ViewModels.Chart.ViewModels.DrawingTools;
using global::Platform.ViewModels.Chart.ViewModels.Indicators;
using global::Platform.ViewModels.ViewModels.Utility.Preferences;

using Xunit;

namespace Platform.Tests.Chart
{
    /// <summary>
    /// The equity chart and alert view models as the chart views get them: from the program's
    /// container (CompositionContainerManager), after PlatformTradingSession.StartSession and a
    /// login against the trading server stand-in, started here on a free loopback port.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class ChartViewModelsTests : ContainerTests
    {
        /// <summary>
        /// Exported as the container's INotificationService in the constructor. Its Shown list is
        /// what the order-alert test checks.
        /// </summary>
        private readonly NotificationRecorder notifications = new NotificationRecorder();

        /// <summary>
        /// Exported as the container's IConfirmationService. Its Answer decides every confirmation
        /// prompt, and Asked counts them.
        /// </summary>
        private readonly ConfirmationAnswer confirmation = new ConfirmationAnswer();

        /// <summary>
        /// xUnit creates a new instance for each test, so both services are exported again and the
        /// session started again before every test. The exports come before StartSession and before
        /// any Get in the tests.
        /// </summary>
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

            // The symbol is given in lower case; the asserts below expect the settings and the
            // historical bars to hold it upper-cased.
            chart.ChangeSymbol("spy");
            // At least two bars are needed before the spacing of neighbouring bars can be checked.
            await WaitUntil(() => chart.Bars.Count > 1);

            Assert.Equal("SPY", chart.Settings.Stock);
            Assert.Equal("SPY", chart.HistoricalBars.Stock.Symbol);
            // Zip with Skip(1) pairs each bar with the next one. For example, bars at 9:30, 9:31
            // and 9:32 give the pairs (9:30, 9:31) and (9:31, 9:32), each one minute apart, which
            // is the spacing this test expects before any period is set.
            Assert.All(chart.Bars.Zip(chart.Bars.Skip(1)), pair => Assert.Equal(TimeSpan.FromMinutes(1), pair.Second.Time - pair.First.Time));

            chart.Period = DatePeriodEnum.FiveMinutes;
            // The wait also checks the first gap, not only the count, because right after the
            // period change the one-minute bars may still be listed.
            await WaitUntil(() => chart.Bars.Count > 1 && chart.Bars[1].Time - chart.Bars[0].Time == TimeSpan.FromMinutes(5));
            Assert.All(chart.Bars.Zip(chart.Bars.Skip(1)), pair => Assert.Equal(TimeSpan.FromMinutes(5), pair.Second.Time - pair.First.Time));

            // The version is captured before subscribing, so the wait can tell a bar change caused
            // by a later print from the history load itself.
            var loadedVersion = chart.HistoricalBars.Version;
            EquityPrint print = null;
            // print always holds the latest print seen. The using block ends the subscription, so
            // the value stops changing before the asserts read it.
            using (Get<EquityMarketStockManager>().GetStock("SPY").Print.Subscribe(each => print = each))
            {
                // The loop waits until the chart's last bar has taken the newest print's price as
                // its close.
                await WaitUntil(() => print != null && chart.HistoricalBars.Version > loadedVersion && chart.Bars[^1].Close == print.Price);
            }

            var last = chart.Bars[^1];
            // The print time is floored to the start of its five-minute bar by integer division of
            // ticks. For example, a print at 10:07:42 gives 10:05:00. DateTime equality compares
            // ticks only, so the Kind of the new value does not matter.
            Assert.Equal(new DateTime(print.Time.Ticks / TimeSpan.FromMinutes(5).Ticks * TimeSpan.FromMinutes(5).Ticks), last.Time);
            Assert.True(last.Low <= print.Price && print.Price <= last.High);
        }

        [Fact]
        public async Task TheCryptoChartHoldsTheHistoryOfItsSymbolAndTimeFrame()
        {
            await this.LoginAsync();
            var chart = Get<ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>>();

            chart.ChangeSymbol("BTCUSD");
            await WaitUntil(() => chart.Bars.Count > 1);

            Assert.Equal(TradingType.Crypto, chart.TradingType);
            Assert.Equal("BTCUSD", chart.HistoricalBars.Stock.Symbol);
            // Every bar's close must lie within its low-high range. This test checks bar spacing
            // only after switching to five minutes.
            Assert.All(chart.Bars, bar => Assert.True(bar.Low <= bar.Close && bar.Close <= bar.High));

            chart.Period = DatePeriodEnum.FiveMinutes;
            await WaitUntil(() => chart.Bars.Count > 1 && chart.Bars[1].Time - chart.Bars[0].Time == TimeSpan.FromMinutes(5));
            Assert.All(chart.Bars.Zip(chart.Bars.Skip(1)), pair => Assert.Equal(TimeSpan.FromMinutes(5), pair.Second.Time - pair.First.Time));
        }

        [Fact]
        public async Task TheToolbarMenusCommandsOpenTheChartsDialogsAndTakeAScreenshot()
        {
            await this.LoginAsync();
            var chart = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();
            var opened = new List<string>();
            // Each handler records the dialog its command asked for. The assert compares them in
            // command order, so each command must raise its own event exactly once.
            chart.ShowBarsStylesSettings += () => opened.Add("bars style");
            chart.ShowSettings += () => opened.Add("settings");
            chart.ShowIndicatorsManagementView += () => opened.Add("indicators");
            chart.ShowDrawingsManager += () => opened.Add("drawings");
            chart.ShowChartDataView += () => opened.Add("data");
            chart.OnTakeScreenshot += component => opened.Add("screenshot of " + component.HistoricalBars.Stock.Symbol);
            // The component is set before the symbol, so the screenshot handler receives a
            // component whose HistoricalBars carry MSFT.
            chart.Component = new ComponentStandIn();
            chart.ChangeSymbol("MSFT");
            await WaitUntil(() => chart.Bars.Count > 1);

            foreach (var command in new[] { chart.OpenBarsStylesSettingsCommand, chart.OpenSettingsCommand, chart.OpenIndicatorsManagementCommand,
                                            chart.OpenDrawingsManagerCommand, chart.OpenChartDataCommand, chart.TakeScreenshotCommand })
            {
                // Each command's Execute result is subscribed to, which is what makes the command
                // run.
                command.Execute().Subscribe();
            }

            Assert.Equal(new[] { "bars style", "settings", "indicators", "drawings", "data", "screenshot of MSFT" }, opened);
        }

        [Fact]
        public async Task TheDataWindowOfAChartListsItsBarsNewestFirst()
        {
            await this.LoginAsync();
            var chart = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();
            var data = Get<ChartDataViewModel>();
            chart.AddComponent(data);

            chart.ChangeSymbol("SPY");
            // The wait lasts until the data window holds as many bars as the chart, so the
            // comparison below sees both lists complete.
            await WaitUntil(() => chart.Bars.Count > 1 && data.Bars.Count == chart.Bars.Count);

            // Enumerable.Reverse of the chart's oldest-first bars gives the newest-first order the
            // data window must show.
            Assert.Equal(chart.Bars.Reverse(), data.Bars);
        }

        [Fact]
        public async Task TheIndicatorsManagerAddsAKnownIndicatorToTheChartAndItsLayoutOpensItsSettingsAndRemovesIt()
        {
            // Two indicators are registered with their descriptions. KnownIndicators is only
            // checked with StartsWith, so the manager may add text after the description.
            IndicatorsInfoManager.Current.Initialize(new Dictionary<string, string> { ["SMA"] = "Simple Moving Average", ["RSI"] = "Relative Strength Index" });
            await this.LoginAsync();
            var chart = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();
            var manager = (IndicatorsManagementViewModel)Get<IIndicatorsManagementViewModel>();
            var settings = (IndicatorSettingsViewModel)Get<IIndicatorSettingsViewModel>();
            chart.AddComponent(manager);
            chart.AddComponent(settings);
            chart.Component = new ComponentStandIn();

            Assert.Contains(manager.KnownIndicators, known => known.Key == "SMA" && known.Value.StartsWith("Simple Moving Average"));
            foreach (var name in new[] { "SMA", "RSI" })
            {
                manager.SelectedKnownIndicator = name;
                // Each add appends to the chart, so the indicators keep the order in which they
                // were added: SMA, then RSI.
                manager.AddIndicatorCommand.Execute().Subscribe();
            }

            Assert.Equal(new[] { "SMA", "RSI" }, chart.Indicators.Select(indicator => indicator.Name));
            // The chart's list and the component's list must hold the same indicators in the same
            // order.
            Assert.Equal(chart.Indicators, chart.Component.Indicators);

            manager.SelectedIndicator = chart.Indicators[0];
            manager.OpenIndicatorSettingsCommand.Execute().Subscribe();
            Assert.Equal("SMA", settings.IndicatorName);
            Assert.StartsWith("Simple Moving Average", settings.IndicatorInfo);
            // Removing SMA leaves only RSI, which is the only indicator the saved layout should
            // bring back.
            manager.RemoveIndicatorCommand.Execute().Subscribe();

            // The layout as the shell saves and reloads it.
            var layout = new Platform2SettingsModel();
            layout.PlatformViewsSettings.ViewsSettings[1] = chart.ExportSettings();
            // IndicatorData is passed as a known type, which DataContractSerializer needs to write
            // and read indicator objects held under a more general declared type.
            var serializer = new DataContractSerializer(typeof(Platform2SettingsModel), new[] { typeof(IndicatorData) });
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, layout);
            // The stream is rewound so that ReadObject starts at the beginning of what WriteObject
            // wrote.
            stream.Position = 0;
            // A fresh chart from the container, with its own component, shows that the indicators
            // come from the imported settings and not from the first chart.
            var reopened = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();
            reopened.Component = new ComponentStandIn();
            reopened.ImportSettings(((Platform2SettingsModel)serializer.ReadObject(stream)).PlatformViewsSettings.ViewsSettings[1]);

            Assert.Equal("RSI", Assert.Single(reopened.Component.Indicators).Name);
        }

        [Fact]
        public void TheDefaultIndicatorsOfThePreferencesStartANewChart()
        {
            var preferences = (PreferencesViewModel)Get<IPreferencesViewModel>();
            var defaults = new DefaultIndicatorsManagementViewModel();
            // This test never logs in; only the preferences and the charts created after them are
            // involved.
            preferences.AddComponent(defaults);

            defaults.SelectedKnownIndicator = "EMA";
            defaults.AddIndicatorCommand.Execute().Subscribe();
            preferences.ApplyCommand.Execute().Subscribe();
            // The chart is created after the first Apply, so it starts with EMA.
            var chart = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();

            defaults.SelectedIndicator = Assert.Single(defaults.Indicators);
            defaults.RemoveIndicatorCommand.Execute().Subscribe();
            preferences.ApplyCommand.Execute().Subscribe();
            // After the second Apply the global default list is empty, yet the existing chart
            // keeps EMA. Defaults therefore seed only new charts. The test leaves the shared
            // GlobalSettingsManager list empty again.
            Assert.Equal("EMA", Assert.Single(chart.Indicators).Name);
            Assert.Empty(GlobalSettingsManager.Instance.ViewSettings.DefaultIndicators);
        }

        /// <summary>
        /// GDI+ does not run here, so the component paints through recorders of the painters'
        /// interfaces, the ones 002's DrawingTools fills with its factory's tools.
        /// </summary>
        [Fact]
        public async Task ADrawingPlacedOnTheChartIsListedByTheDrawingsManagerAndPaintedWithTheToolOfItsType()
        {
            await this.LoginAsync();
            var chart = Get<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>();
            var manager = Get<DrawingsManagerViewModel>();
            chart.AddComponent(manager);
            var component = new ComponentStandIn();
            chart.Component = component;
            chart.ChangeSymbol("SPY");
            // The wait is on the component's own bars, since the drawing is placed on the
            // component.
            await WaitUntil(() => component.HistoricalBars.Bars.Count > 1);
            component.Draw(null);

            // Ellipse placement is armed before the cursor input below.
            chart.PlaceDrawingCommand.Execute(DrawingType.Ellipse).Subscribe();
            // The two clicks, at (100, 150) and (200, 150), give the ellipse its two points.
            // Update runs after the press and again after the release, so the component sees each
            // state separately.
            foreach (var x in new[] { 100f, 200f })
            {
                component.Control.CursorPosition = new Point(x, 150);
                component.Control.MainButton = ButtonState.Pressed;
                component.Update(null);
                component.Control.MainButton = ButtonState.Released;
                component.Update(null);
            }

            Assert.Equal(DrawingType.Ellipse, Assert.Single(manager.DrawingTools).Type);
            // The recorded calls are cleared so that the assert sees only the painting done after
            // the ellipse was placed.
            component.Painted.Clear();
            component.Draw(null);
            // "IEllipseDrawingTool.Draw" is the entry PaintRecorder writes when that interface's
            // Draw is called.
            Assert.Contains("IEllipseDrawingTool.Draw", component.Painted);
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

            // The manager was resolved separately from the add-alert view model, yet it lists the
            // new alert with its symbol upper-cased.
            var listed = Assert.Single(manager.Alerts);
            Assert.Equal("AAPL", listed.Symbol);
            Assert.Equal(100000, listed.Price);
            Assert.False(listed.IsClosed);
            // AddAlert raised CloseView once the alert was accepted.
            Assert.True(closed);
            // While the alert is open its symbol's prints are followed.
            Assert.NotNull(Get<EquityMarketStockManager>().GetStock("AAPL"));

            manager.SelectedAlert = listed;
            manager.RemoveAlert();

            Assert.Empty(manager.Alerts);
            // Once the alert is removed, GetStock returns null for AAPL, so the symbol is no
            // longer followed.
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
            // The alert has a buy type and a destination but no shares. AddAlert must refuse it
            // and show exactly one notification.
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
            // Two alerts are for the chart's symbol, IBM, and one is for TSLA, which must survive
            // the removal.
            foreach (var (symbol, price) in new[] { ("IBM", 1000d), ("IBM", 1d), ("TSLA", 5000d) })
            {
                var addAlert = Get<AddAlertViewModel<EquityChartAlertService, double>>();
                addAlert.Alert.Symbol = symbol;
                addAlert.Alert.Price = price;
                addAlert.AddAlert();
            }

            // With the answer false, nothing is removed.
            this.confirmation.Answer = false;
            chart.RemoveAlertsWithConfirmation(true);
            Assert.Equal(3, manager.Alerts.Count);

            this.confirmation.Answer = true;
            // With the answer true, both IBM alerts go. Asked equals 2 because each call prompted
            // exactly once.
            chart.RemoveAlertsWithConfirmation(true);
            Assert.Equal("TSLA", Assert.Single(manager.Alerts).Symbol);
            Assert.Equal(2, this.confirmation.Asked);
        }

        /// <summary>
        /// The chart engine's component without a drawing surface: its chart rendering goes to
        /// recorders of the painters.
        /// </summary>
        private sealed class ComponentStandIn : ChartComponent
        {
            /// <summary>
            /// Renders the chart into the two recorders, both of which write to Painted.
            /// </summary>
            private readonly RenderingsService renderings;

            public ComponentStandIn()
                : base(new DarkBlueSetting())
            {
                // Painted has an auto-property initializer, which runs before the base
                // constructor, so the list already exists when the recorders receive it. The
                // painter recorders and the content recorders share that one list.
                this.renderings = new RenderingsService(this, PaintRecorder.Create<IDrawingTools>(Painted), PaintRecorder.Create<IContent>(Painted));
                // This gives the component a fixed 800 by 600 area, within which the cursor
                // positions of the drawing test fall.
                Viewport.Size = new Size(800, 600);
            }

            public List<string> Painted { get; } = new List<string>();

            protected override void OnDraw()
            {
                // Only the chart rendering type is drawn; nothing else reaches the recorders.
                this.renderings.Draw(RenderingType.Chart);
            }
        }

        /// <summary>
        /// Records each call of an interface's methods as "Interface.Method"; a member returning an
        /// interface returns a recorder of it.
        /// </summary>
        public class PaintRecorder : DispatchProxy
        {
            /// <summary>
            /// This list is shared by a root recorder and every nested recorder created from it.
            /// DispatchProxy requires the proxy class to be non-sealed with a parameterless
            /// constructor, which is why this class is a plain public class.
            /// </summary>
            private List<string> painted;

            public static T Create<T>(List<string> painted)
            {
                // DispatchProxy.Create builds a proxy that implements T and derives from
                // PaintRecorder, so T must be an interface. The cast gives access to the proxy's
                // painted field.
                var recorder = Create<T, PaintRecorder>();
                ((PaintRecorder)(object)recorder).painted = painted;
                return recorder;
            }

            /// <summary>
            /// A member that returns an interface is not logged. Instead it returns a new recorder
            /// on the same list, built by reflection because the type is known only at run time.
            /// For example, a getter returning IEllipseDrawingTool yields a recorder whose Draw
            /// logs "IEllipseDrawingTool.Draw". Each such call returns a new recorder.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.ReturnType.IsInterface)
                {
                    return typeof(PaintRecorder).GetMethod(nameof(Create)).MakeGenericMethod(method.ReturnType).Invoke(null, new object[] { this.painted });
                }

                this.painted.Add(method.DeclaringType.Name + "." + method.Name);
                // Other calls are logged and then return a default value: false or 0 for value
                // types, and null for void or for reference types that are not interfaces.
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        /// <summary>
        /// The user's answer to every confirmation box.
        /// </summary>
        private sealed class ConfirmationAnswer : IConfirmationService
        {
            /// <summary>
            /// Answer defaults to false, so a prompt gets "no" until a test sets it.
            /// </summary>
            public bool Answer { get; set; }

            public int Asked { get; private set; }

            public bool ShowConfirmationBox(string caption, string text)
            {
                // Every kind of box passes through here, so Asked counts order confirmations and
                // deferred boxes too.
                Asked++;
                return Answer;
            }

            public bool ShowOrderConfirmationBox(string text)
            {
                return ShowConfirmationBox(string.Empty, text);
            }

            public Func<bool> CreateConfirmationBox(string caption, string text)
            {
                // The deferred box counts and reads Answer only when invoked, so the answer in
                // force at that moment is the one that applies.
                return () => ShowConfirmationBox(caption, text);
            }
        }
    }
}
