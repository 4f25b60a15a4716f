// Stands in for the chart engine (DradaLix.Chart): how a polygon is filled.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// How a polygon is filled.
    /// </summary>
    public enum PolygonCreationType
    {
        Winding
    }
}
