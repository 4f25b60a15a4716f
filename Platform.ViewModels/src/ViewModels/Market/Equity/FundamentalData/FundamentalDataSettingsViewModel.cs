using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Equity.FundamentalData
{
    /// <summary>
    /// The settings dialog of a fundamental data widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(IFundamentalDataSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FundamentalDataSettingsViewModel : SettingsViewModelBase, IFundamentalDataSettingsViewModel
    {
    }
}
