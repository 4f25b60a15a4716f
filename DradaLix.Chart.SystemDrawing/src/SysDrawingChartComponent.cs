// Stands in for the chart engine (DradaLix.Chart): the chart component drawn with GDI+.

#region using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DradaLix.Chart.Attributes.Exports;
using DradaLix.Chart.Contents;
using DradaLix.Chart.Framework;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.Services;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.SystemDrawing.Buffers;
using DradaLix.Chart.SystemDrawing.Extensions;
using DradaLix.Chart.SystemDrawing.Services;
using DradaLix.Chart.Themes.Oles.DarkBlue;
using Bitmap = System.Drawing.Bitmap;
using Size = DradaLix.Chart.Graphics.Size;
#endregion

namespace DradaLix.Chart.SystemDrawing
{
    /// <summary>
    /// Draws the chart into the host's bitmap: the background, then every layer of this assembly
    /// that carries LayerExport, in LayerType order, through the painters of DrawingTools.
    /// </summary>
    public class SysDrawingChartComponent : ChartComponent
    {
        #region Fields

        private readonly GraphicsService _graphicsService;
        private readonly IReadOnlyList<ComponentLayer> _layers;

        #endregion
        #region Constructors

        public SysDrawingChartComponent(IContent content, DarkBlueSetting setting, float dpi)
            : base(setting)
        {
            _graphicsService = new GraphicsService(dpi);
            var drawingTools = new DrawingTools(_graphicsService, content) { Dpi = dpi };
            var renderingsService = new RenderingsService(this, drawingTools, content);
            var layerArguments = new Dictionary<Type, object>
            {
                { typeof(IGraphicsService), _graphicsService },
                { typeof(IRenderingsService), renderingsService },
                { typeof(IGraphicsViewport), Viewport }
            };
            _layers = typeof(SysDrawingChartComponent).Assembly.GetTypes()
                .Select(type => (Type: type, Export: type.GetCustomAttribute<LayerExportAttribute>()))
                .Where(layer => layer.Export != null)
                .OrderBy(layer => layer.Export.LayerType)
                .Select(layer => (ComponentLayer)Activator.CreateInstance(layer.Type,
                    layer.Type.GetConstructors().Single().GetParameters().Select(p => layerArguments[p.ParameterType]).ToArray()))
                .ToList();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Draws into the bitmap from now on and sizes the viewport to it.
        /// </summary>
        public void ChangeBitmap(Bitmap bitmap)
        {
            _graphicsService.ChangeBitmap(bitmap);
            Viewport.Size = new Size(bitmap.Width, bitmap.Height);
            ShouldRender = true;
        }

        protected override void OnDraw()
        {
            _graphicsService.Graphics.Clear(Setting.Background.ToColor());
            foreach (var layer in _layers)
            {
                layer.Draw();
            }
        }

        #endregion
    }
}
