// Stands in for the chart engine (DradaLix.Chart): the marker-dot painter.

#region using directives
using Color = DradaLix.Chart.Common.Color;
using ImageRectangle = DradaLix.Chart.Models.Rectangle;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    public interface IPointDrawingTool
    {
        void Draw(Point point, int diameter, Color color);

        void Draw(Point point, int diameter, Color color, ImageRectangle croppingScreen);
    }
}
