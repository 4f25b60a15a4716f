using System;

namespace Platform.ViewModels.ViewModels.Execution.Orders
{
    /// <summary>
    /// The settings dialog of the orders widget.
    /// </summary>
    public interface IOrdersSettingsViewModel
    {
        event Action OnClosing;
    }
}
