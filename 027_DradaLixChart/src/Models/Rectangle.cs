// Stands in for the chart engine (DradaLix.Chart): a pixel rectangle on the chart surface.
namespace DradaLix.Chart.Models
{
    #region using directives
    using DradaLix.Chart.Graphics;
    #endregion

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
