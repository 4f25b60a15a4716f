namespace Platform.ViewModels.Chart.ViewModels
{
    using System;

    using Platform.Shared.Interfaces;

    /// <summary>
    /// The chart settings dialog.
    /// </summary>
    public interface IChartSettingsViewModel : IComponent
    {
        /// <summary>
        /// Asks the view to close the dialog.
        /// </summary>
        event Action OnClosing;
    }
}
