// Stands in for the chart engine (DradaLix.Chart): converts a WPF point to a chart point.

#region using directives
using Point = DradaLix.Chart.Graphics.Point;
using WindowsPoint = System.Windows.Point;
#endregion

namespace DradaLix.Chart.Common.Extensions
{
    public static class WindowsPointExtensions
    {
        public static Point ToPoint(this WindowsPoint point) => new Point((float)point.X, (float)point.Y);
    }
}
