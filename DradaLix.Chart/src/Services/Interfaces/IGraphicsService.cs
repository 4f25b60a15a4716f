// Stands in for the chart engine (DradaLix.Chart): the drawing surface the painters draw on.
namespace DradaLix.Chart.Services.Interfaces
{
    public interface IGraphicsService
    {
        float Dpi { get; }
    }
}
