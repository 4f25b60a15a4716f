using System;

namespace Platform.ViewModels.ViewModels.Execution.RiskPerSymbol
{
    /// <summary>
    /// The settings dialog of the risk per symbol widget.
    /// </summary>
    public interface IRiskPerSymbolSettingsViewModel
    {
        event Action OnClosing;
    }
}
