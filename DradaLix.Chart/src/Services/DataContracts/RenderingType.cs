// Stands in for the chart engine (DradaLix.Chart): the kinds of content the layers draw.
namespace DradaLix.Chart.Services.DataContracts
{
    public enum RenderingType
    {
        AdditionalLayer,
        GridLines2,
        StatisticsLine1,
        StatisticsLine2,
        Watermarks,
        Chart
    }
}
