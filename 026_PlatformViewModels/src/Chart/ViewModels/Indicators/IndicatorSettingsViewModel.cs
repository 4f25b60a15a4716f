namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    using System.ComponentModel.Composition;

    using Platform.ViewModels.ViewModels.Base;

    /// <summary>
    /// The settings dialog of one indicator: Ok and Cancel close it.
    /// </summary>
    [Export(typeof(IIndicatorSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class IndicatorSettingsViewModel : SettingsViewModelBase, IIndicatorSettingsViewModel
    {
    }
}
