// Stands in for the chart engine (DradaLix.Chart): the base of the chart's layers.

#region using directives
using DradaLix.Chart.Services.DataContracts;
using DradaLix.Chart.Services.Interfaces;
#endregion

namespace DradaLix.Chart.SystemDrawing.Buffers
{
    /// <summary>
    /// A layer draws its rendering types, in order, through the renderings service.
    /// </summary>
    public abstract class ComponentLayer
    {
        protected ComponentLayer(IGraphicsService graphics, IRenderingsService renderingsService)
        {
            RenderingsService = renderingsService;
        }

        protected IRenderingsService RenderingsService { get; }

        public abstract void Draw();

        /// <summary>
        /// A missing list (MainLayer never sets its own) draws nothing.
        /// </summary>
        protected void DrawRendering(RenderingType[] renderingTypes)
        {
            if (renderingTypes == null)
                return;

            foreach (var renderingType in renderingTypes)
            {
                RenderingsService.Draw(renderingType);
            }
        }
    }
}
