// Stands in for the chart engine (DradaLix.Chart): the kinds of price mark on a chart.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// An alert, a working order or a position; each is painted with its alert texture.
    /// </summary>
    public enum MarkType
    {
        Alert,
        Order,
        Position
    }
}
