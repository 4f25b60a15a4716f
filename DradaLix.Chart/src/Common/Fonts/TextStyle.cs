// Stands in for the chart engine (DradaLix.Chart): a font with its size in points.
namespace DradaLix.Chart.Common.Fonts
{
    public class TextStyle
    {
        public TextStyle(IFont font, float point)
        {
            Font = font;
            Point = point;
        }

        public IFont Font { get; }

        public float Point { get; }
    }
}
