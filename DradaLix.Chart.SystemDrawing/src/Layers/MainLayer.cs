/*
 * Main chart layer that adds only a Draw override. That override passes its static RenderingTypes
 * array to the inherited DrawRendering. The constructor forwards both services unchanged to
 * ComponentLayer. The attributes export it for LayerType.Main, mark it texture-renderable, and
 * name Main and Unused1 as its updating-layer types.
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
    [TextureRenderable]
    [LayerExport(LayerType.Main)]
    [UpdatingLayer(UpdatingLayerType.Main, UpdatingLayerType.Unused1)]
    internal class MainLayer : ComponentLayer
    {
        private static readonly RenderingType[] RenderingTypes;

        public MainLayer(IGraphicsService graphics, IRenderingsService renderingsService) : base(graphics, renderingsService)
        {
        }

        public override void Draw()
        {
            DrawRendering(RenderingTypes);
        }
    }
}
