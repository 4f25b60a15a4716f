using System.ComponentModel.Composition;

using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.ViewModels.Market.Crypto.OrderBook
{
    /// <summary>
    /// The settings dialog of a crypto order book; one per widget (NonShared).
    /// </summary>
    [Export(typeof(ICryptoOrderBookSettingsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoOrderBookSettingsViewModel : SettingsViewModelBase, ICryptoOrderBookSettingsViewModel
    {
    }
}
