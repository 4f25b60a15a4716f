/*
 * Chart layer for LayerType.Additional. Its Draw passes a fixed list of two rendering types, the
 * additional-layer rendering and the second grid lines, to the inherited DrawRendering. The
 * attributes mark it texture-renderable and name Additional and NormalTransparency as its
 * updating-layer types.
 */
using System.Drawing.Imaging;
using DradaLix.Chart.Attributes;
using DradaLix.Chart.Common.Enums;
using DradaLix.Chart.Enums;
using DradaLix.Chart.SystemDrawing.Buffers;
using DradaLix.Chart.SystemDrawing.Extensions;
using DradaLix.Chart.SystemDrawing.Helpers;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.Attributes.Exports;
using DradaLix.Chart.Services.DataContracts;

namespace DradaLix.Chart.SystemDrawing.Layers
{
    [TextureRenderable]
    [LayerExport(LayerType.Additional)]
    [UpdatingLayer(UpdatingLayerType.Additional, UpdatingLayerType.NormalTransparency)]
    internal class AdditionalLayer : BarsAreaLayer
    {
        /// <summary>
        /// Forwards the graphics service, renderings service and viewport unchanged to
        /// BarsAreaLayer; unlike the ComponentLayer-based layers, this one also takes a viewport.
        /// </summary>
        public AdditionalLayer(IGraphicsService graphics, IRenderingsService renderingsService, IGraphicsViewport graphicsViewport)
			: base(graphics, renderingsService, graphicsViewport)
        {
        }

	    private static readonly RenderingType[] RenderingTypes = new RenderingType[] {
																						RenderingType.AdditionalLayer,
																						RenderingType.GridLines2
																					 };

	    public override void Draw()
	    {
			DrawRendering(RenderingTypes);
	    }
    }	
}
