// Stands in for the chart engine (DradaLix.Chart): the renderers the layers call by rendering type.

#region using directives
using System;
using System.Globalization;
using System.Linq;
using DradaLix.Chart.Common;
using DradaLix.Chart.Common.Fonts;
using DradaLix.Chart.Contents;
using DradaLix.Chart.Contents.Textures.Interfaces;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Framework;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Graphics.DrawingTools.Interfaces;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.Models;
using DradaLix.Chart.Services.DataContracts;
using DradaLix.Chart.Services.Interfaces;
using DradaLix.Chart.TextAligns;
#endregion

namespace DradaLix.Chart.Services
{
    /// <summary>
    /// Draws the component's bars as candles, its drawings and its alert, order and position marks,
    /// the price and time grid, the symbol watermark, the values of the bar under the cursor and
    /// the crosshair, all through the drawing tools.
    /// </summary>
    public class RenderingsService : IRenderingsService
    {
        #region Constants

        private const float TextPoint = 12f;
        private const float WatermarkPoint = 60f;
        private const int GridLines = 6;
        private const int TimeLineSpacingPx = 100;
        private const int TextMarginPx = 6;
        private const int PointDiameterPx = 8;

        #endregion
        #region Fields

        private readonly ChartComponent _component;
        private readonly IDrawingTools _drawingTools;
        private readonly IFont _font;
        private readonly ICommonTextures _textures;

        #endregion
        #region Constructors

        public RenderingsService(ChartComponent component, IDrawingTools drawingTools, IContent content)
        {
            _component = component;
            _drawingTools = drawingTools;
            _font = content.CommonFonts.DefaultFont;
            _textures = content.CommonTextures;
        }

        #endregion
        #region Methods

        public void Draw(RenderingType renderingType)
        {
            var viewport = (IGraphicsViewport)_component.Viewport;
            if (viewport.LastIndex < viewport.FirstIndex)
                return;

            switch (renderingType)
            {
                case RenderingType.AdditionalLayer:
                    DrawCrosshair(viewport);
                    break;
                case RenderingType.GridLines2:
                    DrawGridLines(viewport);
                    break;
                case RenderingType.StatisticsLine1:
                    var bar = GetStatisticsBar(viewport);
                    DrawText(FormattableString.Invariant($"{_component.HistoricalBars.Stock?.Symbol}  O {bar.Open}  H {bar.High}  L {bar.Low}  C {bar.Close}"), 0);
                    break;
                case RenderingType.StatisticsLine2:
                    var statisticsBar = GetStatisticsBar(viewport);
                    DrawText(FormattableString.Invariant($"{statisticsBar.Time:yyyy-MM-dd HH:mm}  V {statisticsBar.Volume}"), 1);
                    break;
                case RenderingType.Watermarks:
                    var center = new Point(viewport.BarsAreaWidth / 2f, viewport.Size.Height / 2f);
                    _drawingTools.Text.Draw(_font, WatermarkPoint, _component.HistoricalBars.Stock?.Symbol ?? string.Empty, center,
                        _component.Setting.Watermark, new TextAlign(HorizontalAlign.Middle, VerticalAlign.Middle));
                    break;
                case RenderingType.Chart:
                    DrawCandles(viewport);
                    DrawDrawings(viewport);
                    DrawMarks(viewport);
                    break;
            }
        }

        /// <summary>
        /// A wick from high to low and a body from open to close, at least one pixel high; the
        /// body is as wide as the bar step less a quarter.
        /// </summary>
        private void DrawCandles(IGraphicsViewport viewport)
        {
            var bodyWidth = Math.Max(1, viewport.BarSpacing - viewport.BarSpacing / 4);
            for (var i = viewport.FirstIndex; i <= viewport.LastIndex; i++)
            {
                var bar = viewport.Bars[i];
                var color = bar.Close >= bar.Open ? _component.Setting.Up : _component.Setting.Down;
                var x = viewport.IndexToX(i);
                _drawingTools.Line.Draw(new Pen(color, 1f), new Point(x, viewport.PriceToY(bar.High)), new Point(x, viewport.PriceToY(bar.Low)));

                var (openY, closeY) = (viewport.PriceToY(bar.Open), viewport.PriceToY(bar.Close));
                var height = Math.Max(1, (int)Math.Abs(openY - closeY));
                _drawingTools.Rectangle.Fill(new Point(x - bodyWidth / 2, Math.Min(openY, closeY)), new Size(bodyWidth, height), color);
            }
        }

        /// <summary>
        /// Each drawing with the tool of its type (the corners of a rectangle or ellipse are its two
        /// points; a text reads "Text"; a texture is the logo), then the points placed so far of the
        /// drawing being placed, with the drawing-tool point texture.
        /// </summary>
        private void DrawDrawings(IGraphicsViewport viewport)
        {
            var color = _component.Setting.Text;
            var pen = new Pen(color, 1f);
            foreach (var drawing in _component.DrawingObjects)
            {
                var points = drawing.Points.Select(point => new Point(viewport.TimeToX(point.Time), viewport.PriceToY(point.Price))).ToList();
                var (first, last) = (points[0], points[points.Count - 1]);
                var corner = new Point(Math.Min(first.X, last.X), Math.Min(first.Y, last.Y));
                var size = new Size((int)Math.Abs(last.X - first.X), (int)Math.Abs(last.Y - first.Y));
                switch (drawing.Type)
                {
                    case DrawingType.Line:
                        _drawingTools.Line.Draw(pen, first, last);
                        break;
                    case DrawingType.Lines:
                        _drawingTools.Lines.Draw(pen, points);
                        break;
                    case DrawingType.Rectangle:
                        _drawingTools.Rectangle.Draw(pen, corner, size);
                        break;
                    case DrawingType.Ellipse:
                        _drawingTools.Ellipse.Draw(pen, corner, size);
                        break;
                    case DrawingType.Polygon:
                        // Standard pairs the points into a band: first of each pair forward, second
                        // backward; this order outlines the four points in the order placed.
                        _drawingTools.Polygon.Fill(new[] { points[0], points[3], points[1], points[2] }, _component.Setting.Grid, TriangleType.Standard);
                        break;
                    case DrawingType.Text:
                        _drawingTools.Text.Draw(_font, TextPoint, "Text", first, color);
                        break;
                    case DrawingType.Point:
                        _drawingTools.Point.Draw(first, PointDiameterPx, color);
                        break;
                    case DrawingType.Texture:
                        _drawingTools.Texture.Draw(_textures.Logo, first);
                        break;
                }
            }

            var handle = _textures.DrawingToolPoints.Default;
            foreach (var point in _component.PlacingDrawing?.Points ?? Enumerable.Empty<(DateTime Time, double Price)>())
            {
                _drawingTools.Texture.Draw(handle, new Point(viewport.TimeToX(point.Time) - handle.Width / 2f, viewport.PriceToY(point.Price) - handle.Height / 2f));
            }
        }

        /// <summary>
        /// A line at each mark's price and, at its right end, the background and icon of the
        /// mark's alert texture (default for an alert, order, position).
        /// </summary>
        private void DrawMarks(IGraphicsViewport viewport)
        {
            foreach (var mark in _component.Marks)
            {
                var texture = mark.Type == MarkType.Order ? _textures.Alerts.Order : mark.Type == MarkType.Position ? _textures.Alerts.Position : _textures.Alerts.Default;
                var y = viewport.PriceToY(mark.Price);
                var left = viewport.BarsAreaWidth - texture.Background.Width;
                _drawingTools.Line.Draw(new Pen(_component.Setting.Crosshair, 1f), new Point(0, y), new Point(left, y));
                _drawingTools.Texture.Draw(texture.Background, new Point(left, y - texture.Background.Height / 2f));
                _drawingTools.Texture.Draw(texture.Icon, new Point(left + (texture.Background.Width - texture.Icon.Width) / 2f, y - texture.Icon.Height / 2f));
            }
        }

        /// <summary>
        /// Horizontal lines at round prices with their labels on the price scale, and vertical lines
        /// about every 100 px with the bar time at the bottom.
        /// </summary>
        private void DrawGridLines(IGraphicsViewport viewport)
        {
            var pen = new Pen(_component.Setting.Grid, 1f);
            var step = GetPriceStep((viewport.MaxPrice - viewport.MinPrice) / GridLines);
            for (var price = Math.Ceiling(viewport.MinPrice / step) * step; price <= viewport.MaxPrice; price += step)
            {
                var y = viewport.PriceToY(price);
                _drawingTools.Line.Draw(pen, new Point(0, y), new Point(viewport.BarsAreaWidth, y));
                _drawingTools.Text.Draw(_font, TextPoint, price.ToString("0.########", CultureInfo.InvariantCulture),
                    new Point(viewport.BarsAreaWidth + TextMarginPx, y), _component.Setting.Text,
                    new TextAlign(HorizontalAlign.Left, VerticalAlign.Middle));
            }

            var barsPerLine = Math.Max(1, TimeLineSpacingPx / viewport.BarSpacing);
            for (var i = viewport.LastIndex; i >= viewport.FirstIndex; i -= barsPerLine)
            {
                var x = viewport.IndexToX(i);
                _drawingTools.Line.Draw(pen, new Point(x, 0), new Point(x, viewport.Size.Height));
                _drawingTools.Text.Draw(_font, TextPoint, viewport.Bars[i].Time.ToString("MM-dd HH:mm", CultureInfo.InvariantCulture),
                    new Point(x, viewport.Size.Height - TextMarginPx), _component.Setting.Text,
                    new TextAlign(HorizontalAlign.Middle, VerticalAlign.Bottom));
            }
        }

        private void DrawCrosshair(IGraphicsViewport viewport)
        {
            if (!_component.ActiveCursor)
                return;

            var pen = new Pen(_component.Setting.Crosshair, 1f);
            var cursor = _component.Control.CursorPosition;
            _drawingTools.Line.Draw(pen, new Point(0, cursor.Y), new Point(viewport.BarsAreaWidth, cursor.Y));
            _drawingTools.Line.Draw(pen, new Point(cursor.X, 0), new Point(cursor.X, viewport.Size.Height));
        }

        private void DrawText(string text, int line)
        {
            var lineHeight = _drawingTools.Text.GetHeight(_font, TextPoint, text);
            _drawingTools.Text.Draw(_font, TextPoint, text, new Point(TextMarginPx, TextMarginPx + line * lineHeight), _component.Setting.Text);
        }

        /// <summary>
        /// The bar under the cursor while the pointer is over the bars, else the newest visible bar.
        /// </summary>
        private Bar GetStatisticsBar(IGraphicsViewport viewport)
        {
            var index = _component.ActiveCursor ? viewport.XToIndex(_component.Control.CursorPosition.X) : viewport.LastIndex;
            return viewport.Bars[Math.Max(viewport.FirstIndex, Math.Min(viewport.LastIndex, index))];
        }

        /// <summary>
        /// The round step (1, 2 or 5 times a power of ten) at or above the rough step.
        /// Example: 0.37 gives 0.5.
        /// </summary>
        private static double GetPriceStep(double roughStep)
        {
            var magnitude = Math.Pow(10, Math.Floor(Math.Log10(roughStep)));
            var normalized = roughStep / magnitude;
            return (normalized <= 1 ? 1 : normalized <= 2 ? 2 : normalized <= 5 ? 5 : 10) * magnitude;
        }

        #endregion
    }
}
