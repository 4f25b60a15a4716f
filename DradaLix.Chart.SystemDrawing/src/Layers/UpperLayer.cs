/*
 * Upper chart layer that draws the watermark and chart renderings by handing its static list to
 * the inherited DrawRendering. It is exported for LayerType.Upper, carries no TextureRenderable
 * attribute, and names Print and Selected as its updating-layer types.
 */
using DradaLix.Chart.SystemDrawing.Buffers;
using DradaLix.Chart.SystemDrawing.Extensions;
using DradaLix.Chart.SystemDrawing.Helpers;
using System.Drawing.Drawing2D;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Attributes;
using System.Reactive.Linq;
using DradaLix.Chart.SystemDrawing.Textures;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Services.Renderings;
using DradaLix.Chart.SystemDrawing.Services.Settings;
using DradaLix.Chart.Framework;
using DradaLix.Chart.Attributes.Exports;
using DradaLix.Chart.Services.DataContracts;

namespace DradaLix.Chart.SystemDrawing.Layers
{
    [LayerExport(LayerType.Upper)]
    [UpdatingLayer(UpdatingLayerType.Print, UpdatingLayerType.Selected)]
    internal class UpperLayer : ComponentLayer
    {
	    private static readonly RenderingType[] RenderingTypes = new []{
																			RenderingType.Watermarks,
																			RenderingType.Chart
																		};

	    public UpperLayer(IGraphicsService graphics, IRenderingsService renderingsService)
			: base(graphics, renderingsService)
	    {
	    }

	    #region Overrides of LayerBase

	    /// <summary>
	    /// Each call passes the same two entries of RenderingTypes, with watermarks listed before
	    /// the chart.
	    /// </summary>
	    public override void Draw()
	    {
			DrawRendering(RenderingTypes);
	    }
	    #endregion
    }
}
