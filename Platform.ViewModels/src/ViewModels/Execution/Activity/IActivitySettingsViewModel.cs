using System;

namespace Platform.ViewModels.ViewModels.Execution.Activity
{
    /// <summary>
    /// The settings dialog of the activity widget.
    /// </summary>
    public interface IActivitySettingsViewModel
    {
        event Action OnClosing;
    }
}
