using System;

namespace Platform.ViewModels.ViewModels.Execution.Positions
{
    /// <summary>
    /// The settings dialog of the positions widget.
    /// </summary>
    public interface IPositionsSettingsViewModel
    {
        event Action OnClosing;
    }
}
