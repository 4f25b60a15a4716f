// Stands in for the chart engine (DradaLix.Chart): where a shape is drawn.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// Where a shape is drawn.
    /// </summary>
    public enum RenderTargetType
    {
        BackBuffer
    }
}
