using System;

namespace Platform.ViewModels.ViewModels.Market.Crypto.TimeAndSale
{
    /// <summary>
    /// The settings dialog of the crypto time and sales widget.
    /// </summary>
    public interface ICryptoTimeAndSaleSettingsViewModel
    {
        event Action OnClosing;
    }
}
