// Stands in for the chart engine (DradaLix.Chart): an image the chart draws.
namespace DradaLix.Chart.Graphics.Interfaces
{
    public interface ITexture
    {
        int Width { get; }

        int Height { get; }

        Size Size { get; }
    }
}
