// Stands in for the chart engine (DradaLix.Chart): the GDI+ surface the painters draw on.

#region using directives
using System.Drawing.Drawing2D;
using DradaLix.Chart.Services.Interfaces;
using Bitmap = System.Drawing.Bitmap;
using DrawingGraphics = System.Drawing.Graphics;
#endregion

namespace DradaLix.Chart.SystemDrawing.Services
{
    /// <summary>
    /// Holds the GDI+ graphics of the bitmap the chart is drawn into. The painters read Graphics
    /// on every call, so a new bitmap takes effect at once.
    /// </summary>
    public class GraphicsService : IGraphicsService
    {
        public GraphicsService(float dpi)
        {
            Dpi = dpi;
        }

        public float Dpi { get; }

        public DrawingGraphics Graphics { get; private set; }

        /// <summary>
        /// Draws into the bitmap from now on. Lines are smoothed unless a painter turns it off.
        /// </summary>
        public void ChangeBitmap(Bitmap bitmap)
        {
            Graphics?.Dispose();
            Graphics = DrawingGraphics.FromImage(bitmap);
            Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        }
    }
}
