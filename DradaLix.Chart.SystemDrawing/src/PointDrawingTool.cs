/*
 * Draws filled round markers centred on a point, with an integer diameter, using a brush made from
 * the colour.
 */
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
using DradaLix.Chart.Extensions;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Extensions;

namespace DradaLix.Chart.SystemDrawing
{
    public class PointDrawingTool : SystemDrawingTool, IPointDrawingTool
    {
        public PointDrawingTool(IGraphicsService graphicsService) : base(graphicsService)
        {
        }

        public void Draw(Point point, int diameter, Color color)
        {
            if (!IsPositionNumber(point))
                return;

            // Integer halving. Diameter 6 at (10, 10) fills the box (7, 7, 6, 6). An odd diameter
            // such as 5 gives half 2, so the box reaches one pixel further right and down than
            // left and up.
            var halfSize = diameter / 2;
            Graphics.FillEllipse(color.ToBrush(), point.X - halfSize, point.Y - halfSize, diameter, diameter);
        }

        public void Draw(Point point, int diameter, Color color, ImageRectangle croppingScreen)
        {
            if (!IsPositionNumber(point))
                return;

            var halfSize = diameter / 2;
            Graphics.FillEllipse(color.ToBrush(), point.X - halfSize, point.Y - halfSize, diameter, diameter);
        }

    }
}
