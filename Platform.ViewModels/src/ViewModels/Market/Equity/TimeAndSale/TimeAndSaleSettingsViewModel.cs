using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale
{
    /// <summary>
    /// The settings dialog of a time and sales widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ITimeAndSaleSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TimeAndSaleSettingsViewModel : SettingsViewModelBase, ITimeAndSaleSettingsViewModel
    {
    }
}
