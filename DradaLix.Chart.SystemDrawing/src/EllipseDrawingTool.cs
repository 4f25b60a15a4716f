/*
 * Draws ellipse outlines and filled ellipses inside the box given by a top-left corner and a size,
 * using the shared Graphics. Each public method either builds a rectangle from the point and size
 * and forwards it, or checks the corner and calls GDI+ directly. A NaN or infinite corner makes
 * the call draw nothing.
 */
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
using DradaLix.Chart.Common.Interfaces;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Extensions;

namespace DradaLix.Chart.SystemDrawing
{
    public class EllipseDrawingTool : SystemDrawingTool, IEllipseDrawingTool
    {
        public EllipseDrawingTool(IGraphicsService graphicsService) : base(graphicsService)
        {
        }

        public void Draw(IPen pen, Point point, Size size) => Draw(pen, new ImageRectangle(point, size));

        /// <summary>
        /// Only the corner is checked. Width and height go to DrawEllipse as given, and the IPen is
        /// converted to a System.Drawing pen on every call.
        /// </summary>
        public void Draw(IPen pen, ImageRectangle rectangle)
        {
            if (!IsPositionNumber(new Point(rectangle.X, rectangle.Y)))
                return;

            Graphics.DrawEllipse(pen.ToPen(), rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public void Fill(Point point, Size size, Color color) => Fill(new ImageRectangle(point, size), color);

        public void Fill(Point point, Size size, Color color, RenderTargetType targetType) => Fill(new ImageRectangle(point, size), color, targetType);

        public void Fill(ImageRectangle rectangle, Color color)
        {
            if (!IsPositionNumber(new Point(rectangle.X, rectangle.Y)))
                return;

            Graphics.FillEllipse(color.ToBrush(), rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public void Fill(ImageRectangle rectangle, Color color, RenderTargetType targetType) => Fill(rectangle, color);
    }
}
