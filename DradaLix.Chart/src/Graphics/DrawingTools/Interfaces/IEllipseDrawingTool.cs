// Stands in for the chart engine (DradaLix.Chart): the ellipse painter.

#region using directives
using DradaLix.Chart.Common.Interfaces;
using DradaLix.Chart.Enums;
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    /// <summary>
    /// Ellipses are given either by a Point and a Size or by an ImageRectangle; Draw outlines one
    /// with an IPen, and Fill paints it with a Color.
    /// </summary>
    public interface IEllipseDrawingTool
    {
        void Draw(IPen pen, Point point, Size size);

        void Draw(IPen pen, ImageRectangle rectangle);

        void Fill(Point point, Size size, Color color);

        /// <summary>
        /// Only the Fill overloads take a RenderTargetType to choose where to paint; Draw has no
        /// such overload.
        /// </summary>
        void Fill(Point point, Size size, Color color, RenderTargetType targetType);

        void Fill(ImageRectangle rectangle, Color color);

        void Fill(ImageRectangle rectangle, Color color, RenderTargetType targetType);
    }
}
