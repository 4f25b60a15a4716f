// Stands in for the chart engine (DradaLix.Chart): the component a chart host drives.
namespace DradaLix.Chart
{
    #region using directives
    using DradaLix.Chart.Framework;
    using DradaLix.Chart.Models;
    #endregion

    /// <summary>
    /// A chart component: the bars it shows and the input state the host control writes.
    /// </summary>
    public interface IChartComponent
    {
        ComponentControl Control { get; }

        HistoricalBars HistoricalBars { get; }
    }
}
