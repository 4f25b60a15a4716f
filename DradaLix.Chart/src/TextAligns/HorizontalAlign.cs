// Stands in for the chart engine (DradaLix.Chart): horizontal text alignment.
namespace DradaLix.Chart.TextAligns
{
    public enum HorizontalAlign
    {
        Left,
        Middle,
        Right
    }
}
