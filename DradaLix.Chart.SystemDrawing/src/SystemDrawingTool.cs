/*
 * Base for every System.Drawing tool: supplies the shared Graphics and a finiteness check for
 * positions.
 */
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Services;

namespace DradaLix.Chart.SystemDrawing
{
    public abstract class SystemDrawingTool
    {
        private readonly GraphicsService _graphicsService;

        protected SystemDrawingTool(IGraphicsService graphicsService)
        {
            // Stored only as the concrete GraphicsService. Any other implementation leaves the
            // field null, and reading Graphics then throws.
            _graphicsService = graphicsService as GraphicsService;
        }

        /// <summary>
        /// Read from the service on every access rather than cached.
        /// </summary>
        protected System.Drawing.Graphics Graphics => _graphicsService.Graphics;

        protected static bool IsPositionNumber(Point point) => !Point.IsNaN(point) && !Point.IsInfinity(point);
    }
}
