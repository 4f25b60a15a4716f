using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.Chart.ViewModels.ChartBarsStyleSettings
{
    /// <summary>
    /// The bar style dialog of a chart (its owner): Ok and Cancel close it.
    /// </summary>
    [Export(typeof(IChartBarsStyleViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChartBarsStyleViewModel : SettingsViewModelBase, IChartBarsStyleViewModel
    {
    }
}
