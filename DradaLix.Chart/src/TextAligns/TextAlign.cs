// Stands in for the chart engine (DradaLix.Chart): where text stands against its position.
namespace DradaLix.Chart.TextAligns
{
    public struct TextAlign
    {
        public TextAlign(HorizontalAlign horizontal, VerticalAlign vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public HorizontalAlign Horizontal { get; }

        public VerticalAlign Vertical { get; }
    }
}
