using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

using DradaLix.Platform;
using DradaLix.Platform.Crypto.Historical;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Market;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Equity.Historical;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Market;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Futures.Historical;
using DradaLix.Platform.Futures.Management;
using DradaLix.Platform.Futures.Market;
using DradaLix.Platform.Futures.Utility;
using DradaLix.Platform.Shared;

using global::Platform.Shared.Constants;
using global::Platform.Shared.Enums;
using global::Platform.Shared.Managers;
using global::Platform.Shared.Models.ViewModels;
using global::Platform.Shared.Services;
using global::Platform.Tests.PlatformCore;
using global::Platform.ViewModels.Shell;

using ReactiveUI;

using Xunit;

namespace Platform.Tests.Shell
{
    /// <summary>
    /// The program's start as PlatformApplication runs it, without its windows: the container
    /// (CompositionContainerManager), the user session and the trading session against the trading
    /// server stand-in, started here on a free loopback port, and the shell's view model opening the
    /// widgets of the menu and of the stock layouts.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class ShellTests : ContainerTests
    {
        /// <summary>
        /// The widgets of the shell's equity menu bar, as its buttons open them.
        /// </summary>
        private static readonly (ViewsNames, TradingType)[] MenuWidgets =
        {
            (ViewsNames.AccountSummary, TradingType.Equity),
            (ViewsNames.RiskInfo, TradingType.Equity),
            (ViewsNames.AdminPanel, TradingType.Equity),
            (ViewsNames.RiskPerSymbol, TradingType.Equity),
            (ViewsNames.UserManagement, TradingType.Equity),
            (ViewsNames.AccountLinking, TradingType.Equity)
        };

        public ShellTests()
        {
            CompositionContainerManager.Instance.ComposeExportedValue<INotificationService>(new NotificationRecorder());
            CompositionContainerManager.Instance.ComposeExportedValue<ISoundNotificationService>(new NotificationRecorder());
        }

        /// <summary>
        /// The servers file shipped with the program is laid beside it for this test only (the
        /// feed tests lay their own).
        /// </summary>
        [Fact]
        public void TheUserSessionTellsItsStepsFillsTheServersFromTheShippedFileThenCompletes()
        {
            var serversFile = Path.Combine(AppContext.BaseDirectory, "servers.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Shell", "servers.json"), serversFile, true);
            var userSession = new PlatformUserSession();
            var steps = new List<string>();
            var completions = new List<bool>();
            userSession.InitializationStep += (sender, step) => steps.Add(step);
            userSession.InitializationCompleted += (sender, isCompleted) => completions.Add(isCompleted);

            try
            {
                userSession.StartSession();
            }
            finally
            {
                File.Delete(serversFile);
            }

            Assert.Equal(new[] { "Initializing session...", "Loading servers..." }, steps);
            Assert.Equal(new[] { true }, completions);
            Assert.NotNull(Get<SessionManager>().Session);
            var serversConfig = Get<ServersConfig>();
            Assert.Equal("127.0.0.1:5000", serversConfig.DefaultHost);
            Assert.Equal(new[] { "127.0.0.1:5000" }, serversConfig.Hosts);
            // The QuoteMedia feed stays off: it has no address.
            Assert.Equal(string.Empty, serversConfig.DxFeedB2CAuthUrl);
        }

        /// <summary>
        /// Each engine hands its channel's server state to the services it feeds: the request
        /// services become available, and the execution engines ask for the routes once logged in.
        /// </summary>
        [Fact]
        public async Task AfterTheLoginEveryMarketsEnginesHaveTheirServerState()
        {
            this.TradingSession.StartSession();

            await this.LoginAsync();

            await WaitUntil(() => Get<AccountManagementRequestService>().IsAvailable &&
                                  Get<IEquityMarketRequestsService>().IsAvailable &&
                                  Get<IEquityHistoricalRequestsService>().IsAvailable &&
                                  Get<RoutesManager>().CurrentRoutesConfiguration.DefaultRoutes.Count > 0);
            await WaitUntil(() => Get<CryptoAccountManagementDataProvider>().IsConnected &&
                                  Get<CryptoMarketRequestsService>().IsAvailable &&
                                  Get<ICryptoHistoricalRequestsService>().IsAvailable &&
                                  Get<CryptoRoutesManager>().CurrentRoutesConfiguration.DefaultRoutes.Count > 0);
            await WaitUntil(() => Get<FuturesAccountManagementDataProvider>().IsConnected &&
                                  Get<FuturesMarketRequestsService>().IsAvailable &&
                                  Get<IFuturesHistoricalRequestsService>().IsAvailable &&
                                  Get<FuturesRoutesManager>().CurrentRoutesConfiguration.DefaultRoutes.Count > 0);
        }

        [Fact]
        public void TheShellOpensEachWidgetOfTheMenuAndOfTheStockLayouts()
        {
            ((AggregateCatalog)CompositionContainerManager.Instance.Catalog).Catalogs.Add(new WidgetViewsCatalog());
            this.TradingSession.StartSession();
            var shell = Get<IShellViewModel>();
            var opened = new List<(ViewsNames Name, object View, int Id, TradingType TradingType)>();
            shell.CreateAddView += (name, view, id, tradingType) =>
            {
                opened.Add((name, view, id, tradingType));
                return ((IViewFor)view).ViewModel;
            };

            var widgets = MenuWidgets.Concat(LayoutWidgets()).Distinct().ToList();
            foreach (var (name, tradingType) in widgets)
            {
                shell.AddView(name, tradingType);
            }

            Assert.Equal(widgets, opened.Select(widget => (widget.Name, widget.TradingType)));
            Assert.Equal(Enumerable.Range(1, widgets.Count), opened.Select(widget => widget.Id));
            Assert.Equal(Enumerable.Range(1, widgets.Count), shell.Settings.PlatformViewsSettings.UsedIds);
            foreach (var widget in opened)
            {
                var viewModel = ((IViewFor)widget.View).ViewModel;
                // The chat's view model stands in the WPF views (021), which do not load here.
                if (widget.Name != ViewsNames.Chat)
                {
                    Assert.True(viewModel != null, $"{widget.Name} has no view model.");
                }

                // Every widget's view model, a layout's (IWidgetViewModel) or not, keeps its panel's id.
                if (viewModel is IViewModelBase widgetViewModel)
                {
                    Assert.Equal(widget.Id, widgetViewModel.Id);
                }
            }
        }

        [Fact]
        public async Task TheChangePasswordMenuOpensItForTheLoggedInUser()
        {
            this.TradingSession.StartSession();
            await this.LoginAsync();
            var shell = Get<IShellViewModel>();
            await WaitUntil(() => Get<AccountService>().CurrentUser.UserName == "trader");
            string userName = null;
            shell.OpenChangePasswordView += user => userName = user.UserName;

            shell.OpenChangePassword();

            Assert.Equal("trader", userName);
        }

        /// <summary>
        /// The widgets of the layouts shipped with the program: each panel is named
        /// "&lt;ViewsNames&gt;_&lt;id&gt;" and its kind gives the market.
        /// </summary>
        private static IEnumerable<(ViewsNames, TradingType)> LayoutWidgets()
        {
            var panelKinds = new Dictionary<string, TradingType>
            {
                ["EquityLayoutPanel"] = TradingType.Equity,
                ["CryptoLayoutPanel"] = TradingType.Crypto,
                ["FuturesLayoutPanel"] = TradingType.Futures,
                ["UtilityLayoutPanel"] = TradingType.Utility
            };

            var files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Content", "DefaultLayouts"), "*.lay");
            Assert.Equal(4, files.Length);

            foreach (var file in files)
            {
                var lines = File.ReadAllLines(file);
                var dockLayout = XElement.Parse(string.Concat(lines.SkipWhile(line => line != "LayoutSettingsSeparator").Skip(1)));

                foreach (var panel in dockLayout.Descendants("Item").Where(item => panelKinds.ContainsKey((string)item.Attribute("Type"))))
                {
                    var name = Enum.Parse<ViewsNames>(((string)panel.Attribute("Name")).Split('_')[0]);
                    yield return (name, panelKinds[(string)panel.Attribute("Type")]);
                }
            }
        }
    }

    /// <summary>
    /// The widgets' stand-in view (not discoverable, so no other test's container has it).
    /// </summary>
    internal sealed class WidgetViewsCatalog : ComposablePartCatalog
    {
        public override IQueryable<ComposablePartDefinition> Parts { get; } =
            new[] { AttributedModelServices.CreatePartDefinition(typeof(WidgetViewStandIn<>), null) }.AsQueryable();
    }
}
