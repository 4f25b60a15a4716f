using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.Chart.ViewModels
{
    /// <summary>
    /// The chart settings dialog of a chart (its owner): Ok and Cancel close it.
    /// </summary>
    [Export(typeof(IChartSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChartSettingsViewModel : SettingsViewModelBase, IChartSettingsViewModel
    {
    }
}
