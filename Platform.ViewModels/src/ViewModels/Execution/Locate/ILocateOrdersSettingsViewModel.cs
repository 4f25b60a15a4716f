using System;

namespace Platform.ViewModels.ViewModels.Execution.Locate
{
    /// <summary>
    /// The settings dialog of the locate orders widget.
    /// </summary>
    public interface ILocateOrdersSettingsViewModel
    {
        event Action OnClosing;
    }
}
