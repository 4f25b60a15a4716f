using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Platform.Shared.Settings.Global;

namespace Platform.Shared.Services
{
    /// <summary>
    /// Holds the application-wide settings (language, view, trading) and tells the open views when
    /// one of them changes. Each update stream gives the current settings at once on subscription
    /// and then every new value, so a view that opens later starts from the settings in force.
    /// </summary>
    public sealed class GlobalSettingsManager
    {
        #region Fields

        private readonly BehaviorSubject<LanguageSettings> _languageSettingsUpdated;
        private readonly BehaviorSubject<ViewSettingsModel> _viewSettingsUpdated;
        private readonly BehaviorSubject<TradingSettingsModel> _tradingSettingsUpdated;

        #endregion

        #region Constructors

        private GlobalSettingsManager()
        {
            _languageSettingsUpdated = new BehaviorSubject<LanguageSettings>(new LanguageSettings());
            _viewSettingsUpdated = new BehaviorSubject<ViewSettingsModel>(new ViewSettingsModel());
            _tradingSettingsUpdated = new BehaviorSubject<TradingSettingsModel>(new TradingSettingsModel());
        }

        #endregion

        #region Properties

        public static GlobalSettingsManager Instance { get; } = new GlobalSettingsManager();

        public LanguageSettings LanguageSettings => _languageSettingsUpdated.Value;

        public ViewSettingsModel ViewSettings => _viewSettingsUpdated.Value;

        public TradingSettingsModel TradingSettings => _tradingSettingsUpdated.Value;

        public IObservable<LanguageSettings> LanguageSettingsUpdated => _languageSettingsUpdated.AsObservable();

        public IObservable<ViewSettingsModel> ViewSettingsUpdated => _viewSettingsUpdated.AsObservable();

        public IObservable<TradingSettingsModel> TradingSettingsUpdated => _tradingSettingsUpdated.AsObservable();

        #endregion

        #region Methods

        /// <summary>
        /// Makes the settings current (the property reads them from now on), then passes them to
        /// the subscribers.
        /// </summary>
        public void UpdateLanguageSettings(LanguageSettings languageSettings)
        {
            _languageSettingsUpdated.OnNext(languageSettings);
        }

        /// <inheritdoc cref="UpdateLanguageSettings"/>
        public void UpdateViewSettings(ViewSettingsModel viewSettings)
        {
            _viewSettingsUpdated.OnNext(viewSettings);
        }

        /// <inheritdoc cref="UpdateLanguageSettings"/>
        public void UpdateTradingSettings(TradingSettingsModel tradingSettings)
        {
            _tradingSettingsUpdated.OnNext(tradingSettings);
        }

        #endregion
    }
}
