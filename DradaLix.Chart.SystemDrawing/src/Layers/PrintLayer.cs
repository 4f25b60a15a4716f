/*
 * Print layer that draws the two statistics-line renderings through the inherited DrawRendering,
 * after forwarding both services to ComponentLayer. Unlike MainLayer, it has no TextureRenderable
 * attribute, and its updating-layer types are Print and Unused1.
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
using DradaLix.Chart.Attributes.Exports;
using DradaLix.Chart.Services.DataContracts;
using DradaLix.Chart.Services.Factories;
using DradaLix.Chart.Factories;

namespace DradaLix.Chart.SystemDrawing.Layers
{
	[Attributes.Exports.LayerExport(Enums.LayerType.Print)]
    [UpdatingLayer(UpdatingLayerType.Print, UpdatingLayerType.Unused1)]
    internal class PrintLayer:ComponentLayer
    {
	    public PrintLayer(IGraphicsService graphics, IRenderingsService renderingsService)
		    : base(graphics, renderingsService)
	    {
	    }

	    /// <summary>
	    /// Static and built once, so every PrintLayer instance shares the same two entries, which
	    /// are passed in this order on each Draw.
	    /// </summary>
	    private static readonly RenderingType[] RenderingTypes = new [] {
																			RenderingType.StatisticsLine1,
																			RenderingType.StatisticsLine2
																		};

	    public override void Draw()
	    {
			DrawRendering(RenderingTypes);
	    }
    }
}
