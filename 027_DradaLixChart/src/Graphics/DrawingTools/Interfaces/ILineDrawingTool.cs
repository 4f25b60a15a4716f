// Stands in for the chart engine (DradaLix.Chart): the line painter.
namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    #region using directives
    using DradaLix.Chart.Common.Interfaces;
    #endregion

    public interface ILineDrawingTool
    {
        void Draw(IPen pen, Point startPostion, Point endPosition);

        void Draw(IPen pen, Point startPostion, float length, float radian);
    }
}
