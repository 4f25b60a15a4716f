using System;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.Chart.ViewModels
{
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
