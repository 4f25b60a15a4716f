using System;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    /// <summary>
    /// The editor of the indicators a new chart starts with (in the preferences).
    /// </summary>
    public interface IDefaultIndicatorsManagementViewModel : IComponent
    {
        /// <summary>
        /// Asks the view to close the dialog.
        /// </summary>
        event Action OnClosing;

        /// <summary>
        /// Asks the view to open the settings dialog of an indicator.
        /// </summary>
        event Action ShowIndicatorSettings;
    }
}
