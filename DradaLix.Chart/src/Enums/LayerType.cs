// Stands in for the chart engine (DradaLix.Chart): the layers of a chart, in drawing order.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// The layers of a chart, in drawing order.
    /// </summary>
    public enum LayerType
    {
        Main,
        Additional,
        Print,
        Upper
    }
}
