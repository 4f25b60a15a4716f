// Stands in for the chart engine (DradaLix.Chart): how polygon points are ordered.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// How polygon points are ordered; Standard reads them as pairs around a band.
    /// </summary>
    public enum TriangleType
    {
        Standard
    }
}
