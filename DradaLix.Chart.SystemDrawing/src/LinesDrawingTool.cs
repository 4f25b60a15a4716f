/*
 * Draws a connected polyline through a sequence of points with a single GDI+ DrawLines call.
 */
using System.Linq;
using Color = DradaLix.Chart.Common.Color;
using DradaLix.Chart.Common.Interfaces;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Extensions;

namespace DradaLix.Chart.SystemDrawing
{
    public class LinesDrawingTool : SystemDrawingTool, ILinesDrawingTool
    {
        public LinesDrawingTool(IGraphicsService graphicsService) : base(graphicsService)
        {
        }

        public void Draw(IPen pen, System.Collections.Generic.IEnumerable<Point> points)
        {
            // NaN | Infinity が入らない
            var positions = points
                .Where(IsPositionNumber)
                .ToList();
            // Points that fail IsPositionNumber are dropped rather than splitting the line, so
            // their neighbours get joined directly. If fewer than two points remain, nothing is
            // drawn, since DrawLines needs at least two.
            if (positions.Count < 2)
            {
                return;
            }
            
            var pointContainer = new System.Drawing.Point[positions.Count];
            for (var i = 0; i < pointContainer.Length; i++)
            {
                pointContainer[i] = positions[i].ToPoint();
            }
            Graphics.DrawLines(pen.ToPen(), pointContainer);
        }
    }
}
