// Stands in for the chart engine (DradaLix.Chart): a width and height in pixels.
namespace DradaLix.Chart.Graphics
{
    public struct Size
    {
        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }
}
