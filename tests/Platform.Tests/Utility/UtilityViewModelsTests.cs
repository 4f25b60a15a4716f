/*
 * Exercises the login, preferences, news and status bar view models through the shared container,
 * each resolved with Get after the constructor has started the session. A NotificationRecorder is
 * registered for both notification services so that shown messages and played sounds can be
 * asserted. Login tests watch the events the view model raises towards its view. Preferences tests
 * edit a view model's copy of the settings and check that ApplyCommand pushes it into
 * GlobalSettingsManager. The news test serves two feed files from a local folder. The status bar
 * test logs in and then keeps sending a rejected order until the error sound plays.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Shared;
using DradaLix.Shared;

using global::Platform.Shared.Managers;
using global::Platform.Shared.Services;
using global::Platform.Shared.Settings.Global;
using global::Platform.Tests.PlatformCore;
using global::Platform.Tests.Update;
using global::Platform.ViewModels.ViewModels.Login;
using global::Platform.ViewModels.ViewModels.Utility.News;
using global::Platform.ViewModels.ViewModels.Utility.Preferences;
using global::Platform.ViewModels.ViewModels.Utility.StatusBar;

using Xunit;

namespace Platform.Tests.Utility
{
    /// <summary>
    /// The login, preferences, news and status bar view models as their views get them: from the
    /// program's container (CompositionContainerManager), after PlatformTradingSession.StartSession,
    /// against the trading server stand-in and a feed file server, both started here on free
    /// loopback ports.
    /// </summary>
    [Collection(ContainerCollection.Name)]
    public sealed class UtilityViewModelsTests : ContainerTests
    {
        /// <summary>
        /// One recorder serves both notification interfaces, so message text and sounds are read
        /// from the same object.
        /// </summary>
        private readonly NotificationRecorder notifications = new NotificationRecorder();

        public UtilityViewModelsTests()
        {
            // The recorder must be registered before StartSession, so that services composed from
            // then on are given it.
            CompositionContainerManager.Instance.ComposeExportedValue<INotificationService>(this.notifications);
            CompositionContainerManager.Instance.ComposeExportedValue<ISoundNotificationService>(this.notifications);
            this.TradingSession.StartSession();
        }

        [Fact]
        public async Task TheRightPasswordSignsInAndTheLoginDataIsHandedToTheView()
        {
            var login = Get<ILoginViewModel>();
            // The view model hands its login data back through UpdateLoginDataInSettings; this
            // tuple keeps the last values raised, starting from false and nulls.
            var remembered = (RememberMe: false, UserName: (string)null, Domain: (string)null);
            login.UpdateLoginDataInSettings += (rememberMe, userName, domain) => remembered = (rememberMe, userName, domain);
            // The domain is the loopback host plus the port the test server listens on.
            login.UpdateLoginData(true, "trader", $"127.0.0.1:{this.Server.Port}");

            // WaitAsync turns a hung login into a timeout failure instead of a stalled test.
            await login.Login("trader").WaitAsync(Timeout);

            Assert.True(login.AuthenticationResult.IsSuccess, login.AuthenticationResult.Message);
            Assert.False(login.IsLogging);
            // Remember-me, user name and domain come back exactly as given to UpdateLoginData,
            // after a successful login.
            Assert.Equal((true, "trader", $"127.0.0.1:{this.Server.Port}"), remembered);
        }

        [Fact]
        public async Task AWrongPasswordIsRefusedWithTheServersMessageAndClearsThePassword()
        {
            var login = Get<ILoginViewModel>();
            var passwordCleared = false;
            var remembered = false;
            login.OnClearPassword += () => passwordCleared = true;
            login.UpdateLoginDataInSettings += (rememberMe, userName, domain) => remembered = true;
            login.UpdateLoginData(true, "trader", $"127.0.0.1:{this.Server.Port}");

            // A failed login must still complete the task, so the assertions below can run.
            await login.Login("wrong").WaitAsync(Timeout);

            Assert.False(login.AuthenticationResult.IsSuccess);
            Assert.Equal("Invalid user name or password.", login.AuthenticationResult.Message);
            Assert.True(passwordCleared);
            // A refused login must not hand its data to the view for saving.
            Assert.False(remembered);
            Assert.False(login.IsLogging);
        }

        [Fact]
        public void AnAppliedPreferenceReachesTheGlobalSettingsEvent()
        {
            var preferences = (PreferencesViewModel)Get<IPreferencesViewModel>();
            // Negating the current value guarantees that applying it is a real change that the
            // event must carry.
            var keepOpen = !GlobalSettingsManager.Instance.TradingSettings.KeepFastOrderEntryOpen;
            TradingSettingsModel received = null;
            using (GlobalSettingsManager.Instance.TradingSettingsUpdated.Subscribe(settings => received = settings))
            {
                preferences.TradingSettings.KeepFastOrderEntryOpen = keepOpen;
                // Relies on the subscription delivering the current settings at once; otherwise
                // received would still be null here. The edit stays in the view model until Apply.
                Assert.NotEqual(keepOpen, received.KeepFastOrderEntryOpen);

                // Subscribe is needed for the reactive command to run, and it runs while the
                // settings subscription is still open.
                preferences.ApplyCommand.Execute().Subscribe();
            }

            // received was set during Apply, before the using block disposed the subscription.
            Assert.Equal(keepOpen, received.KeepFastOrderEntryOpen);
            Assert.Equal(keepOpen, GlobalSettingsManager.Instance.TradingSettings.KeepFastOrderEntryOpen);
        }

        /// <summary>
        /// The preferences edit no colour: the border thickness takes effect with the shell's
        /// default colour (without both, the shell draws its SteelBlue, 2 border).
        /// </summary>
        [Fact]
        public void AnAppliedBorderThicknessComesWithTheDefaultBorderColour()
        {
            var preferences = (PreferencesViewModel)Get<IPreferencesViewModel>();

            // Only the thickness is edited; the colour is left for Apply to fill in.
            preferences.ViewSettings.WidgetBorderThickness = 4;
            preferences.ApplyCommand.Execute().Subscribe();

            var viewSettings = GlobalSettingsManager.Instance.ViewSettings;
            Assert.Equal(4, viewSettings.WidgetBorderThickness);
            var colour = viewSettings.WidgetBorderColor.RgbColor;
            // Comparing the three channels as one array reports every mismatched channel in a
            // single failure.
            Assert.Equal(new byte[] { 70, 130, 180 }, new[] { colour.Red, colour.Green, colour.Blue });
        }

        /// <summary>
        /// The news feed is RSS, the events feed Atom.
        /// </summary>
        [Fact]
        public async Task TheNewsListsTheItemsOfTheFeedsAtTheConfiguredAddresses()
        {
            // CreateTempSubdirectory gives each run its own folder for the feed files the server
            // reads.
            var folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "news.xml"),
                "<rss version=\"2.0\"><channel><title>News</title>" +
                "<item><title>Markets open higher</title><link>https://news.example/1</link></item>" +
                "<item><title>Rates unchanged</title><link>https://news.example/2</link></item>" +
                "</channel></rss>");
            File.WriteAllText(Path.Combine(folder, "events.xml"),
                "<feed xmlns=\"http://www.w3.org/2005/Atom\"><title>Events</title>" +
                "<entry><title>Earnings call</title><link href=\"https://events.example/1\" /></entry>" +
                "</feed>");

            using var feedServer = new LoopbackFileServer(folder);
            var serversConfig = Get<ServersConfig>();
            // The addresses are set on ServersConfig before the news view model is resolved below.
            serversConfig.NewsFeedUrl = feedServer.BaseUrl + "news.xml";
            serversConfig.EventsFeedUrl = feedServer.BaseUrl + "events.xml";
            serversConfig.FeedRefreshIntervalMinutes = 5;

            using var news = Get<INewsViewModel>();
            // The feeds load asynchronously; the test waits until both lists reach their expected
            // counts before reading them.
            await WaitUntil(() => news.News.Count == 2 && news.Events.Count == 1);

            // The items keep the order they have in the feed.
            Assert.Equal(new[] { "Markets open higher", "Rates unchanged" }, news.News.Select(item => item.Title));
            // For RSS, the link comes from the element text; for Atom, it comes from the href
            // attribute checked below.
            Assert.Equal(new Uri("https://news.example/2"), news.News[1].Link);
            Assert.Equal("Earnings call", news.Events[0].Title);
            Assert.Equal(new Uri("https://events.example/1"), news.Events[0].Link);
        }

        /// <summary>
        /// The shell takes the status bar from the container; it shows the session's connection
        /// and holds the trading notifications from then on.
        /// </summary>
        [Fact]
        public async Task TheStatusBarShowsTheConnectionAndAnOrderRejectIsShownWithTheErrorSound()
        {
            var statusBar = Get<IStatusBarViewModel>();
            // StartSession alone does not connect; the state changes only after LoginAsync.
            Assert.Equal(ServerState.Disconnected, statusBar.ConnectionState);

            await this.LoginAsync();
            await WaitUntil(() => statusBar.ConnectionState == ServerState.Connected);

            // Sent again until the execution channel is up and the server's reject comes back.
            var orderExecution = Get<EquityOrderExecutionService>();
            // One deadline covers the whole retry loop, so a reject that never arrives fails the
            // test instead of looping forever.
            var deadline = DateTime.UtcNow + Timeout;
            // Sending stops once the error sound has been recorded. Sends made before the
            // execution channel is ready produce no reject.
            while (!this.notifications.HasPlayed(SoundNotificationType.Error))
            {
                Assert.True(DateTime.UtcNow < deadline, "No reject was shown in time.");
                // The unknown account makes the server refuse the order. The reject's text below
                // names both the symbol and this account.
                orderExecution.SendOrder(new EquityOrderEntryModel
                {
                    AccountName = "NO-SUCH",
                    Symbol = "AAPL",
                    OrderSide = EquityOrderSide.Buy,
                    OrderType = EquityOrderType.Limit,
                    Tif = EquityTimeInForce.Day,
                    Destination = "ROUTE",
                    Shares = 10,
                    Price = 100
                });
                // At 200 ms a pass, at most about five orders go out per second while the test
                // waits.
                await Task.Delay(200);
            }

            // The reject is picked by the localized error caption, so other notifications and
            // repeated rejects do not disturb the check.
            var reject = this.notifications.Shown.First(notification => notification.Caption == global::Platform.Localization.Properties.Resources.MessageCaptionError);
            Assert.Equal("AAPL: Unknown account NO-SUCH.", reject.Text);
        }
    }
}
