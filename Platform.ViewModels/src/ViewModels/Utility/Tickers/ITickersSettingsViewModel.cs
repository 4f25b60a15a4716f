using System;

namespace Platform.ViewModels.ViewModels.Utility.Tickers
{
    /// <summary>
    /// The settings dialog of the tickers widget.
    /// </summary>
    public interface ITickersSettingsViewModel
    {
        event Action OnClosing;
    }
}
