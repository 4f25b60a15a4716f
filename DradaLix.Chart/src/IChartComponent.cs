// Stands in for the chart engine (DradaLix.Chart): the component a chart host drives.

#region using directives
using System;
using System.Collections.Generic;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Framework;
using DradaLix.Chart.Models;
using DradaLix.Chart.Models.Serializations.Indicators;
#endregion

namespace DradaLix.Chart
{
    /// <summary>
    /// A chart component: the bars it shows, the indicators added to it and the input state the
    /// host control writes.
    /// </summary>
    public interface IChartComponent
    {
        ComponentControl Control { get; }

        HistoricalBars HistoricalBars { get; }

        List<IndicatorData> Indicators { get; }

        /// <summary>
        /// The drawings placed on the chart.
        /// </summary>
        List<DrawingObject> DrawingObjects { get; }

        void RemoveDrawing(DrawingObject drawing);

        /// <summary>
        /// A drawing whose last point was placed.
        /// </summary>
        IObservable<DrawingObject> DrawingPlaced { get; }

        /// <summary>
        /// The alert, order and position marks to paint.
        /// </summary>
        IReadOnlyList<Mark> Marks { get; set; }

        /// <summary>
        /// The next clicks on the chart place a drawing of the type, one point each.
        /// </summary>
        void PlaceDrawing(DrawingType type);
    }
}
