using System;

using DradaLix.Chart.Models.Serializations.Indicators;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.Chart.ViewModels.Indicators
{
    /// <summary>
    /// The settings dialog of one indicator, of a chart or of the default indicators.
    /// </summary>
    public interface IIndicatorSettingsViewModel : IComponent
    {
        /// <summary>
        /// Asks the view to close the dialog.
        /// </summary>
        event Action OnClosing;

        /// <summary>
        /// Shows the indicator the dialog opens on.
        /// </summary>
        void ShowIndicator(IndicatorData indicator);
    }
}
