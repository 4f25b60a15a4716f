using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Linq;

using DradaLix.Chart.Models.Serializations.Indicators;

using Platform.Shared.Managers;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    /// <summary>
    /// The indicators dialog of a chart (its owner): it lists the indicators the program knows
    /// with their texts and the chart's indicators, adds the selected known one to the chart,
    /// removes the selected one of the chart and opens its settings; Ok and Cancel close it.
    /// </summary>
    [Export(typeof(IIndicatorsManagementViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class IndicatorsManagementViewModel : SettingsViewModelBase, IIndicatorsManagementViewModel
    {
        #region Constructors

        public IndicatorsManagementViewModel()
        {
            var indicatorSelected = this.WhenAnyValue(x => x.SelectedIndicator).Select(indicator => indicator != null);
            OpenIndicatorSettingsCommand = ReactiveCommand.Create(() => Chart?.OpenIndicatorSettings(SelectedIndicator), indicatorSelected);
            AddIndicatorCommand = ReactiveCommand.Create(() => Chart?.AddIndicator(SelectedKnownIndicator),
                                                         this.WhenAnyValue(x => x.SelectedKnownIndicator).Select(name => name != null));
            RemoveIndicatorCommand = ReactiveCommand.Create(() => Chart?.RemoveIndicator(SelectedIndicator), indicatorSelected);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each indicator the program knows (Key) with its text (Value).
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, string>> KnownIndicators { get; } = IndicatorsInfoManager.Current.KnownIndicators;

        [Reactive]
        public string SelectedKnownIndicator { get; set; }

        [Reactive]
        public IndicatorData SelectedIndicator { get; set; }

        public IChartViewModel Chart => Owner as IChartViewModel;

        public ReactiveCommand<Unit, Unit> OpenIndicatorSettingsCommand { get; }

        public ReactiveCommand<Unit, Unit> AddIndicatorCommand { get; }

        public ReactiveCommand<Unit, Unit> RemoveIndicatorCommand { get; }

        #endregion

        #region Methods

        public void Dispose()
        {
            OpenIndicatorSettingsCommand.Dispose();
        }

        #endregion
    }
}
