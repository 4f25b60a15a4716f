// Stands in for the chart engine (DradaLix.Chart): the kinds of drawing a user places on a chart.
namespace DradaLix.Chart.Enums
{
    /// <summary>
    /// One kind for each drawing tool of the painters.
    /// </summary>
    public enum DrawingType
    {
        Line,
        Lines,
        Rectangle,
        Ellipse,
        Polygon,
        Text,
        Point,
        Texture
    }
}
