using System;

namespace Platform.ViewModels.ViewModels.Execution.Pendings
{
    /// <summary>
    /// The settings dialog of the pendings widget.
    /// </summary>
    public interface IPendingsSettingsViewModel
    {
        event Action OnClosing;
    }
}
