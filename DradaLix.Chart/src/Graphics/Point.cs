// Stands in for the chart engine (DradaLix.Chart): a position on the chart surface in pixels.
namespace DradaLix.Chart.Graphics
{
    public struct Point
    {
        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }

        public static bool IsNaN(Point point) => float.IsNaN(point.X) || float.IsNaN(point.Y);

        public static bool IsInfinity(Point point) => float.IsInfinity(point.X) || float.IsInfinity(point.Y);
    }
}
