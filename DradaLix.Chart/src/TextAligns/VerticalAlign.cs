// Stands in for the chart engine (DradaLix.Chart): vertical text alignment.
namespace DradaLix.Chart.TextAligns
{
    public enum VerticalAlign
    {
        Top,
        Middle,
        Bottom
    }
}
