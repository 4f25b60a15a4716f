using System;

namespace Platform.ViewModels.ViewModels.Market.Equity.FundamentalData
{
    /// <summary>
    /// The settings dialog of the fundamental data widget.
    /// </summary>
    public interface IFundamentalDataSettingsViewModel
    {
        event Action OnClosing;
    }
}
