// Stands in for the chart engine (DradaLix.Chart): the polyline painter.
namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    #region using directives
    using System.Collections.Generic;
    using DradaLix.Chart.Common.Interfaces;
    #endregion

    public interface ILinesDrawingTool
    {
        void Draw(IPen pen, IEnumerable<Point> points);
    }
}
