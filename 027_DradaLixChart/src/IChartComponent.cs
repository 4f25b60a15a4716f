// Stands in for the chart engine (DradaLix.Chart): the component a chart host drives.
namespace DradaLix.Chart
{
    #region using directives
    using System.Collections.Generic;
    using DradaLix.Chart.Framework;
    using DradaLix.Chart.Models;
    using DradaLix.Chart.Models.Serializations.Indicators;
    #endregion

    /// <summary>
    /// A chart component: the bars it shows, the indicators added to it and the input state the
    /// host control writes.
    /// </summary>
    public interface IChartComponent
    {
        ComponentControl Control { get; }

        HistoricalBars HistoricalBars { get; }

        List<IndicatorData> Indicators { get; }
    }
}
