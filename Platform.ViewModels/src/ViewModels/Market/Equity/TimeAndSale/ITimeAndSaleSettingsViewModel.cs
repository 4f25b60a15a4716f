using System;

namespace Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale
{
    /// <summary>
    /// The settings dialog of the time and sales widgets (regular and Plus).
    /// </summary>
    public interface ITimeAndSaleSettingsViewModel
    {
        event Action OnClosing;
    }
}
