// Stands in for the chart engine (DradaLix.Chart): a pixel rectangle on the chart surface.

#region using directives
using DradaLix.Chart.Graphics;
#endregion

namespace DradaLix.Chart.Models
{
    /// <summary>
    /// The corner is truncated to whole pixels.
    /// </summary>
    public struct Rectangle
    {
        public Rectangle(Point point, Size size)
        {
            X = (int)point.X;
            Y = (int)point.Y;
            Width = size.Width;
            Height = size.Height;
        }

        public int X { get; }

        public int Y { get; }

        public int Width { get; }

        public int Height { get; }
    }
}
