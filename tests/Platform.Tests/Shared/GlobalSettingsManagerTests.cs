/*
 * Tests the process-wide settings manager, whose three update streams push each new settings
 * object and replay the current one to new subscribers. Instance is a shared singleton, so values
 * set in one test stay for the next; each test therefore sets and checks its own objects rather
 * than relying on defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

using Platform.Localization;
using Platform.Shared.Colors;
using Platform.Shared.Services;
using Platform.Shared.Settings.Global;

using Xunit;

namespace Platform.Tests.Shared
{
    public class GlobalSettingsManagerTests
    {
        [Fact]
        public void EachUpdateReachesItsSubscribersWithTheNewSettings()
        {
            // The same instance every test uses, so its current settings depend on what earlier
            // tests left in it.
            var manager = GlobalSettingsManager.Instance;
            var languages = new List<LanguageSettings>();
            var views = new List<ViewSettingsModel>();
            var tradings = new List<TradingSettingsModel>();

            // Skip(1): each stream first replays the settings in force.
            using (manager.LanguageSettingsUpdated.Skip(1).Subscribe(languages.Add))
            using (manager.ViewSettingsUpdated.Skip(1).Subscribe(views.Add))
            using (manager.TradingSettingsUpdated.Skip(1).Subscribe(tradings.Add))
            {
                var language = new LanguageSettings { CurrentUiLanguage = LanguagesEnum.English };
                var view = new ViewSettingsModel { WidgetBorderColor = DefaultColors.SteelBlue, WidgetBorderThickness = 3 };
                var trading = new TradingSettingsModel { NumpadEntryTimeDelay = 250 };

                manager.UpdateLanguageSettings(language);
                manager.UpdateViewSettings(view);
                manager.UpdateTradingSettings(trading);

                // Assert.Same shows the object passed to the update is published as is, and Single
                // shows exactly one emission per update after the replay is skipped.
                Assert.Same(language, languages.Single());
                Assert.Same(view, views.Single());
                Assert.Same(trading, tradings.Single());
                Assert.Same(view, manager.ViewSettings);
                // TradingSettings must reflect the update too, not only the stream.
                Assert.Equal(250, manager.TradingSettings.NumpadEntryTimeDelay);
            }
        }

        [Fact]
        public void ALateSubscriberStartsFromTheSettingsInForce()
        {
            // The shell subscribes after start and takes its widget border from the first value.
            var view = new ViewSettingsModel { IgnoreKeyboardLayoutForSymbolInput = true };
            // Sets a known value first, so the replay checked below cannot be left over from
            // another test.
            GlobalSettingsManager.Instance.UpdateViewSettings(view);

            ViewSettingsModel received = null;
            using (GlobalSettingsManager.Instance.ViewSettingsUpdated.Subscribe(settings => received = settings))
            {
                // The replay is delivered during Subscribe, so received is already set when the
                // using body runs.
                Assert.Same(view, received);
            }
        }
    }
}
