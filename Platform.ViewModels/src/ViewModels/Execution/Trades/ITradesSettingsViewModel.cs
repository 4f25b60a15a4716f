using System;

namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    /// <summary>
    /// The settings dialog of the trades widget.
    /// </summary>
    public interface ITradesSettingsViewModel
    {
        event Action OnClosing;
    }
}
