// Stands in for the chart engine (DradaLix.Chart): what a line is drawn with.
namespace DradaLix.Chart.Common.Interfaces
{
    public interface IPen
    {
        Color Color { get; }

        float Width { get; }
    }
}
