namespace Platform.ViewModels.ViewModels.Execution.Trades
{
    using System;

    /// <summary>
    /// The settings dialog of the trades widget.
    /// </summary>
    public interface ITradesSettingsViewModel
    {
        event Action OnClosing;
    }
}
