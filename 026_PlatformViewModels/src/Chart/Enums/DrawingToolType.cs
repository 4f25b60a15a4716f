namespace Platform.ViewModels.Chart.Enums
{
    /// <summary>
    /// The kinds of drawing the chart's drawing tools paint.
    /// </summary>
    public enum DrawingToolType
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
