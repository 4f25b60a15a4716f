using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Crypto.TimeAndSale
{
    /// <summary>
    /// The settings dialog of a crypto time and sales widget; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ICryptoTimeAndSaleSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoTimeAndSaleSettingsViewModel : SettingsViewModelBase, ICryptoTimeAndSaleSettingsViewModel
    {
    }
}
