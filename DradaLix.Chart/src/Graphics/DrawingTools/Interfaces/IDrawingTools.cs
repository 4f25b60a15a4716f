// Stands in for the chart engine (DradaLix.Chart): the painters a chart draws with.
namespace DradaLix.Chart.Graphics.DrawingTools.Interfaces
{
    public interface IDrawingTools
    {
        ITextureDrawingTool Texture { get; }

        ILineDrawingTool Line { get; }

        ILinesDrawingTool Lines { get; }

        IRectangleDrawingTool Rectangle { get; }

        IEllipseDrawingTool Ellipse { get; }

        IPolygonDrawingTool Polygon { get; }

        ITextDrawingTool Text { get; }

        IPointDrawingTool Point { get; }

        float Dpi { get; set; }

        int PtToPx(float pt);

        float PxToPt(int px);
    }
}
