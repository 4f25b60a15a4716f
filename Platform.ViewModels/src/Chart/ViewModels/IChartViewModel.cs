using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using DradaLix.Chart.Models;
using DradaLix.Chart.Models.Serializations.Indicators;
using DradaLix.Platform.Models;

using Platform.Shared.Settings.Chart;
using Platform.ViewModels.Chart.Models;
using Platform.ViewModels.ViewModels.Base;

namespace Platform.ViewModels.Chart.ViewModels
{
    /// <summary>
    /// A chart (equity or crypto) as the shell and the chart's dialogs see it.
    /// </summary>
    public interface IChartViewModel : IWidgetViewModel<ChartSettingsModel>, INotifyPropertyChanged
    {
        StockInfo Stock { get; }

        /// <summary>
        /// The chart's bars, oldest first.
        /// </summary>
        IReadOnlyList<Bar> Bars { get; }

        /// <summary>
        /// The indicators added to the chart.
        /// </summary>
        IReadOnlyList<IndicatorData> Indicators { get; }

        ObservableCollection<DrawingToolModel> DrawingTools { get; }

        /// <summary>
        /// The drawing selected on the chart, null when none is.
        /// </summary>
        DrawingToolModel ActiveDrawingTool { get; }

        void RemoveActiveDrawingTool();

        /// <summary>
        /// Opens the settings dialog of an indicator.
        /// </summary>
        void OpenIndicatorSettings(IndicatorData indicator);

        /// <summary>
        /// Adds the indicator of that name (one the program knows) to the chart.
        /// </summary>
        void AddIndicator(string name);

        void RemoveIndicator(IndicatorData indicator);

        /// <summary>
        /// Removes the alerts of the chart's symbol, first asking the user when withConfirmation
        /// is set.
        /// </summary>
        void RemoveAlertsWithConfirmation(bool withConfirmation);
    }
}
