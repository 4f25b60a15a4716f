/*
 * Builds and exposes one System.Drawing tool per primitive kind (texture, line, polyline,
 * rectangle, ellipse, polygon, text, point) behind IDrawingTools, and adds point/pixel conversion.
 * All the tools come from one SystemDrawingToolsFactory, so they all draw through the same
 * graphics service. The text tool also receives the content, which it uses to look up fonts.
 */
using DradaLix.Chart.Contents;
using DradaLix.Chart.Extensions;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Services.Interfaces;

namespace DradaLix.Chart.SystemDrawing
{
    /// <summary>
    /// Description：System.Drawing用の描画ツールをまとめたインターフェイスの実装
    /// </summary>
    public class DrawingTools : IDrawingTools
    {
        private float _dpi;

        /// <summary>
        /// Each tool is created once here and exposed through a get-only property, so the set
        /// cannot be swapped after construction.
        /// </summary>
        public DrawingTools(IGraphicsService graphicsService, IContent content)
        {
            var factory = new SystemDrawingToolsFactory(graphicsService, content);
            
            Texture = factory.CreateTextureDrawingTool();
            Line = factory.CreateLineDrawingTool();
            Lines = factory.CreateLinesDrawingTool();
            Rectangle = factory.CreateRectangleDrawingTool();
            Ellipse = factory.CreateEllipseDrawingTool();
            Polygon = factory.CreatePolygonDrawingTool();
            Text = factory.CreateTextDrawingTool();
            Point = factory.CreatePointDrawingTool();
        }
        
        public ITextureDrawingTool Texture { get; }
        public ILineDrawingTool Line { get; }
        public ILinesDrawingTool Lines { get; }
        public IRectangleDrawingTool Rectangle { get; }
        public IEllipseDrawingTool Ellipse { get; }
        public IPolygonDrawingTool Polygon { get; }
        public ITextDrawingTool Text { get; }
        public IPointDrawingTool Point { get; }
        
        public float Dpi
        {
            get => _dpi;
            set
            {
                if (_dpi == value)
                    return;

                _dpi = value;
            }
        }

        /// <summary>
        /// Both conversions use this object's Dpi. The text tool converts with the graphics
        /// service's Dpi instead, so setting Dpi here does not change text sizes.
        /// </summary>
        public int PtToPx(float pt) => pt.PtToPx(Dpi);
        public float PxToPt(int px) => px.PxToPt(Dpi);
    }
}
