/*
 * Creates each concrete System.Drawing tool and hands all of them the same graphics service given
 * at construction.
 */
using DradaLix.Chart.Contents;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;

namespace DradaLix.Chart.SystemDrawing
{
    public class SystemDrawingToolsFactory
    {
        private readonly IGraphicsService _graphicsService;
        /// <summary>
        /// Only the text tool receives the content, which it needs for font lookup.
        /// </summary>
        private readonly IContent _content;

        public SystemDrawingToolsFactory(IGraphicsService graphicsService, IContent content)
        {
            _graphicsService = graphicsService;
            _content = content;
        }
        
        public ITextureDrawingTool CreateTextureDrawingTool() => new TextureDrawingTool(_graphicsService);
        public ILineDrawingTool CreateLineDrawingTool() => new LineDrawingTool(_graphicsService);
        public ILinesDrawingTool CreateLinesDrawingTool() => new LinesDrawingTool(_graphicsService);
        public IRectangleDrawingTool CreateRectangleDrawingTool() => new RectangleDrawingTool(_graphicsService);
        public IEllipseDrawingTool CreateEllipseDrawingTool() => new EllipseDrawingTool(_graphicsService);
        public IPolygonDrawingTool CreatePolygonDrawingTool() => new PolygonDrawingTool(_graphicsService);
        public ITextDrawingTool CreateTextDrawingTool() => new TextDrawingTool(_graphicsService, _content);
        public IPointDrawingTool CreatePointDrawingTool() => new PointDrawingTool(_graphicsService);
    }
}
