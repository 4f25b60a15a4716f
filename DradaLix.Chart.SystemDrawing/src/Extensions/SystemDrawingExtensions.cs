// Stands in for the chart engine (DradaLix.Chart): conversions from chart types to GDI+ types.

#region using directives
using DradaLix.Chart.Common.Interfaces;
using Brush = System.Drawing.Brush;
using Color = DradaLix.Chart.Common.Color;
using DrawingColor = System.Drawing.Color;
using DrawingPen = System.Drawing.Pen;
using DrawingPoint = System.Drawing.Point;
using Point = DradaLix.Chart.Graphics.Point;
using SolidBrush = System.Drawing.SolidBrush;
#endregion

namespace DradaLix.Chart.SystemDrawing.Extensions
{
    public static class SystemDrawingExtensions
    {
        public static DrawingPen ToPen(this IPen pen) => new DrawingPen(pen.Color.ToColor(), pen.Width);

        public static Brush ToBrush(this Color color) => new SolidBrush(color.ToColor());

        public static DrawingColor ToColor(this Color color) => DrawingColor.FromArgb(color.R, color.G, color.B);

        /// <summary>
        /// Truncates to whole pixels. Example: (10.7, -0.5) becomes (10, 0).
        /// </summary>
        public static DrawingPoint ToPoint(this Point point) => new DrawingPoint((int)point.X, (int)point.Y);
    }
}
