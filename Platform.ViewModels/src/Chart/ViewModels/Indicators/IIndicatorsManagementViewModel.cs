using System;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    /// <summary>
    /// The indicators dialog of a chart.
    /// </summary>
    public interface IIndicatorsManagementViewModel : IComponent, IDisposable
    {
        /// <summary>
        /// Asks the view to close the dialog.
        /// </summary>
        event Action OnClosing;
    }
}
