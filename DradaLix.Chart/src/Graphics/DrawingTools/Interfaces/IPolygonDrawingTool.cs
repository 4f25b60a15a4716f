// Stands in for the chart engine (DradaLix.Chart): the polygon painter.

#region using directives
using System.Collections.Generic;
using DradaLix.Chart.Common;
using DradaLix.Chart.Enums;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    /// <summary>
    /// Fills a polygon through the given points with a flat Color or a VerticalGradientColor; every
    /// overload needs a TriangleType, and the overloads with a RenderTargetType also name the
    /// target.
    /// </summary>
    public interface IPolygonDrawingTool
    {
        /// <summary>
        /// creationType defaults to Winding; optional defaults are fixed into each caller when that
        /// caller is built, so changing the default here leaves already built callers on the old
        /// value.
        /// </summary>
        void Fill(IEnumerable<Point> positions, Color color, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding);

        void Fill(IEnumerable<Point> positions, Color color, RenderTargetType targetType, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding);

        void Fill(IEnumerable<Point> positions, VerticalGradientColor gradientColor, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding);

        void Fill(IEnumerable<Point> positions, VerticalGradientColor gradientColor, RenderTargetType targetType, TriangleType triangleType, PolygonCreationType creationType = PolygonCreationType.Winding);
    }
}
