// Stands in for the chart engine (DradaLix.Chart): the line painter.

#region using directives
using DradaLix.Chart.Common.Interfaces;
#endregion

namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    public interface ILineDrawingTool
    {
        void Draw(IPen pen, Point startPostion, Point endPosition);

        void Draw(IPen pen, Point startPostion, float length, float radian);
    }
}
