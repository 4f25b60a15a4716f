// Stands in for the chart engine (DradaLix.Chart): the rectangle painter.

#region using directives
using DradaLix.Chart.Common.Interfaces;
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    /// <summary>
    /// Takes rectangles as a Point and Size or as an ImageRectangle, like IEllipseDrawingTool, but
    /// Fill has no RenderTargetType overloads, so a rectangle fill can't pick its target.
    /// </summary>
    public interface IRectangleDrawingTool
    {
        void Draw(IPen pen, Point point, Size size);

        void Draw(IPen pen, ImageRectangle rectangle);

        void Fill(Point point, Size size, Color color);

        void Fill(ImageRectangle rectangle, Color color);
    }
}
