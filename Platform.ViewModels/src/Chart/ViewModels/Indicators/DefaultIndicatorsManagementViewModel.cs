using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

using DradaLix.Chart.Models.Serializations.Indicators;

using Platform.Shared.Interfaces;
using Platform.Shared.Managers;
using Platform.ViewModels.ViewModels.Utility.Preferences;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    /// <summary>
    /// The editor of the default indicators: it lists the indicators the program knows with their
    /// texts and the default ones of the preferences attached to it, adds and removes default
    /// ones, and opens the indicator settings dialog attached to it on one; Close closes it.
    /// </summary>
    [Export(typeof(IDefaultIndicatorsManagementViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DefaultIndicatorsManagementViewModel : ReactiveObject, IDefaultIndicatorsManagementViewModel
    {
        #region Constructors

        public DefaultIndicatorsManagementViewModel()
        {
            var indicatorSelected = this.WhenAnyValue(x => x.SelectedIndicator).Select(indicator => indicator != null);
            OpenIndicatorSettingsCommand = ReactiveCommand.Create(OpenIndicatorSettings, indicatorSelected);
            AddIndicatorCommand = ReactiveCommand.Create(AddIndicator, this.WhenAnyValue(x => x.SelectedKnownIndicator).Select(name => name != null));
            RemoveIndicatorCommand = ReactiveCommand.Create(RemoveIndicator, indicatorSelected);
            CloseCommand = ReactiveCommand.Create(() => OnClosing?.Invoke());
            Indicators = Array.Empty<IndicatorData>();
        }

        #endregion

        #region Events

        public event Action OnClosing;

        public event Action ShowIndicatorSettings;

        #endregion

        #region Properties

        /// <summary>
        /// Each indicator the program knows (Key) with its text (Value).
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> KnownIndicators { get; } = IndicatorsInfoManager.Current.KnownIndicators;

        [Reactive]
        public string SelectedKnownIndicator { get; set; }

        /// <summary>
        /// The default indicators of the preferences being edited.
        /// </summary>
        [Reactive]
        public IReadOnlyList<IndicatorData> Indicators { get; private set; }

        [Reactive]
        public IndicatorData SelectedIndicator { get; set; }

        public ReactiveCommand<Unit, Unit> OpenIndicatorSettingsCommand { get; }

        public ReactiveCommand<Unit, Unit> AddIndicatorCommand { get; }

        public ReactiveCommand<Unit, Unit> RemoveIndicatorCommand { get; }

        public ReactiveCommand<Unit, Unit> CloseCommand { get; }

        /// <summary>
        /// The parts attached (the preferences and the indicator settings dialog).
        /// </summary>
        private List<IComponent> Components { get; } = new List<IComponent>();

        private List<IndicatorData> DefaultIndicators => Components.OfType<IPreferencesViewModel>().Single().ViewSettings.DefaultIndicators;

        #endregion

        #region Methods

        public void AddComponent(IComponent component)
        {
            if (component != null && !Components.Contains(component))
            {
                Components.Add(component);
            }

            if (component is IPreferencesViewModel)
            {
                Indicators = DefaultIndicators.ToList();
            }
        }

        private void AddIndicator()
        {
            DefaultIndicators.Add(new IndicatorData { Name = SelectedKnownIndicator });
            Indicators = DefaultIndicators.ToList();
        }

        private void RemoveIndicator()
        {
            DefaultIndicators.Remove(SelectedIndicator);
            Indicators = DefaultIndicators.ToList();
        }

        private void OpenIndicatorSettings()
        {
            foreach (var settings in Components.OfType<IIndicatorSettingsViewModel>())
            {
                settings.ShowIndicator(SelectedIndicator);
            }

            ShowIndicatorSettings?.Invoke();
        }

        #endregion
    }
}
