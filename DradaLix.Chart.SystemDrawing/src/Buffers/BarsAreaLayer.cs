// Stands in for the chart engine (DradaLix.Chart): the base of layers drawn over the bars area.

#region using directives
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.Services.Interfaces;
#endregion

namespace DradaLix.Chart.SystemDrawing.Buffers
{
    /// <summary>
    /// A layer that is given the viewport; here it draws like any other layer.
    /// </summary>
    public abstract class BarsAreaLayer : ComponentLayer
    {
        protected BarsAreaLayer(IGraphicsService graphics, IRenderingsService renderingsService, IGraphicsViewport graphicsViewport)
            : base(graphics, renderingsService)
        {
        }
    }
}
