using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive;

using DradaLix.Framework.Extensions;

using Platform.Localization;
using Platform.Shared.Interfaces;
using Platform.Shared.Services;
using Platform.Shared.Settings.Global;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Utility.Preferences
{
    /// <summary>
    /// Edits copies of the settings in force; Apply (and OK) hands them to GlobalSettingsManager,
    /// which keeps them and passes them to every open widget. Cancel drops the edits.
    /// </summary>
    [Export(typeof(IPreferencesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PreferencesViewModel : ReactiveObject, IPreferencesViewModel
    {
        #region Constructors

        public PreferencesViewModel()
        {
            var settingsManager = GlobalSettingsManager.Instance;
            ViewSettings = settingsManager.ViewSettings.Copy<ViewSettingsModel>();
            TradingSettings = settingsManager.TradingSettings.Copy<TradingSettingsModel>();
            LanguageSettings = settingsManager.LanguageSettings.Copy<LanguageSettings>();

            ApplyCommand = ReactiveCommand.Create(Apply);
            OkCommand = ReactiveCommand.Create(() =>
            {
                Apply();
                OnClosing?.Invoke();
            });
            CancelCommand = ReactiveCommand.Create(() => OnClosing?.Invoke());
            OpenIndicatorsEditorCommand = ReactiveCommand.Create(() => OnOpenIndicatorsEditor?.Invoke());
        }

        #endregion

        #region Events

        public event Action OnClosing;

        public event Action OnOpenIndicatorsEditor;

        #endregion

        #region Properties

        [Reactive]
        public ViewSettingsModel ViewSettings { get; set; }

        [Reactive]
        public TradingSettingsModel TradingSettings { get; set; }

        [Reactive]
        public LanguageSettings LanguageSettings { get; set; }

        public IEnumerable<LanguagesEnum> Languages { get; } = Enum.GetValues(typeof(LanguagesEnum)).Cast<LanguagesEnum>().ToList();

        public ReactiveCommand<Unit, Unit> ApplyCommand { get; }

        public ReactiveCommand<Unit, Unit> OkCommand { get; }

        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        public ReactiveCommand<Unit, Unit> OpenIndicatorsEditorCommand { get; }

        /// <summary>
        /// The parts attached to the window (the default indicators editor, which gets this view
        /// model in return).
        /// </summary>
        private List<IComponent> Components { get; } = new List<IComponent>();

        #endregion

        #region Methods

        public void AddComponent(IComponent component)
        {
            if (component != null && !Components.Contains(component))
            {
                Components.Add(component);
                component.AddComponent(this);
            }
        }

        /// <summary>
        /// Each manager update takes a copy, so further edits here stay unapplied until the next
        /// Apply.
        /// </summary>
        private void Apply()
        {
            var settingsManager = GlobalSettingsManager.Instance;
            settingsManager.UpdateViewSettings(ViewSettings.Copy<ViewSettingsModel>());
            settingsManager.UpdateTradingSettings(TradingSettings.Copy<TradingSettingsModel>());
            settingsManager.UpdateLanguageSettings(LanguageSettings.Copy<LanguageSettings>());
        }

        #endregion
    }
}
