namespace Platform.ViewModels.ViewModels.Execution.Orders
{
    using System;

    /// <summary>
    /// The settings dialog of the orders widget.
    /// </summary>
    public interface IOrdersSettingsViewModel
    {
        event Action OnClosing;
    }
}
