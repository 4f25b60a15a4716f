using System;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.Chart.ViewModels.ChartBarsStyleSettings
{
    /// <summary>
    /// The bar style dialog of a chart.
    /// </summary>
    public interface IChartBarsStyleViewModel : IComponent
    {
        /// <summary>
        /// Asks the view to close the dialog.
        /// </summary>
        event Action OnClosing;
    }
}
