using System.ComponentModel.Composition;

using DradaLix.Chart.Models.Serializations.Indicators;

using Platform.Shared.Managers;
using Platform.ViewModels.ViewModels.Base;

using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    /// <summary>
    /// The settings dialog of one indicator: its name and text (the stand-in engine gives an
    /// indicator no parameters); Ok and Cancel close it.
    /// </summary>
    [Export(typeof(IIndicatorSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class IndicatorSettingsViewModel : SettingsViewModelBase, IIndicatorSettingsViewModel
    {
        [Reactive]
        public string IndicatorName { get; private set; }

        [Reactive]
        public string IndicatorInfo { get; private set; }

        public void ShowIndicator(IndicatorData indicator)
        {
            IndicatorName = indicator.Name;
            IndicatorInfo = IndicatorsInfoManager.Current.GetIndicatorInfo(indicator.Name);
        }
    }
}
