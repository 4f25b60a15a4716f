// Stands in for the chart engine (DradaLix.Chart): the polyline painter.

#region using directives
using System.Collections.Generic;
using DradaLix.Chart.Common.Interfaces;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    public interface ILinesDrawingTool
    {
        void Draw(IPen pen, IEnumerable<Point> points);
    }
}
