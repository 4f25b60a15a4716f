// Stands in for the chart engine (DradaLix.Chart): the chart component without its drawing surface.

#region using directives
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Chart.Enums;
using DradaLix.Chart.Graphics;
using DradaLix.Chart.Models;
using DradaLix.Chart.Models.Serializations.Indicators;
using DradaLix.Chart.Themes.Oles.DarkBlue;
#endregion

namespace DradaLix.Chart.Framework
{
    /// <summary>
    /// Holds the bars it is given and maps them to pixels through its viewport. The host calls
    /// UpdateData, then Update, then Draw when ShouldRender is set; a surface-specific subclass
    /// does the drawing in OnDraw.
    /// </summary>
    public abstract class ChartComponent : IChartComponent
    {
        #region Fields

        private int _dataVersion;
        private bool _activeCursor;
        private bool _dragging;
        private float _dragStartX;
        private int _dragStartOffset;
        private Point _cursorPosition;
        private bool _placingPress;
        private IReadOnlyList<Mark> _marks = new Mark[0];
        private readonly Subject<DrawingObject> _drawingPlaced = new Subject<DrawingObject>();

        #endregion
        #region Constructors

        protected ChartComponent(DarkBlueSetting setting)
        {
            Setting = setting;
            Control = new ComponentControl();
            HistoricalBars = new HistoricalBars();
            Graphics = new ComponentGraphics();
            Viewport = new GraphicsViewport();
        }

        #endregion
        #region Properties

        public ComponentControl Control { get; }

        public HistoricalBars HistoricalBars { get; }

        /// <summary>
        /// The indicators added to the chart; the stand-in computes and draws no values for them.
        /// </summary>
        public List<IndicatorData> Indicators { get; } = new List<IndicatorData>();

        public List<DrawingObject> DrawingObjects { get; } = new List<DrawingObject>();

        public IObservable<DrawingObject> DrawingPlaced => _drawingPlaced.AsObservable();

        /// <summary>
        /// The drawing whose points the next clicks place, null when none is being placed.
        /// </summary>
        public DrawingObject PlacingDrawing { get; private set; }

        public IReadOnlyList<Mark> Marks
        {
            get => _marks;
            set
            {
                _marks = value;
                ShouldRender = true;
            }
        }

        public ComponentGraphics Graphics { get; }

        public DarkBlueSetting Setting { get; }

        public GraphicsViewport Viewport { get; }

        public bool ShouldRender { get; protected set; }

        /// <summary>
        /// True while the pointer is over the chart; the crosshair follows it then.
        /// </summary>
        public bool ActiveCursor
        {
            get => _activeCursor;
            set
            {
                _activeCursor = value;
                ShouldRender = true;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Asks for a frame when the bars changed since the last call.
        /// </summary>
        public void UpdateData(RenderingTime renderingTime)
        {
            if (HistoricalBars.Version == _dataVersion)
                return;

            _dataVersion = HistoricalBars.Version;
            ShouldRender = true;
        }

        /// <summary>
        /// Applies the mouse state: the wheel zooms (kept inside the viewport's range), and
        /// dragging with the main button held scrolls by whole bars, to the right into older bars;
        /// while a drawing is being placed, each press of the main button places its next point.
        /// </summary>
        public void Update(RenderingTime renderingTime)
        {
            var (zoom, offset) = (Viewport.Zoom, Viewport.Offset);
            Viewport.Zoom = Control.ZoomingValue;
            Control.ZoomingValue = Viewport.Zoom;

            var cursor = Control.CursorPosition;
            if (Control.MainButton == ButtonState.Pressed)
            {
                if (!_dragging)
                {
                    (_dragging, _dragStartX, _dragStartOffset) = (true, cursor.X, offset);
                    _placingPress = PlacingDrawing != null;
                    if (_placingPress)
                        PlaceDrawingPoint(cursor);
                }

                var dragged = _placingPress ? offset : _dragStartOffset + (int)((cursor.X - _dragStartX) / Viewport.BarSpacing);
                Viewport.Offset = Math.Max(0, Math.Min(dragged, HistoricalBars.Bars.Count - 1));
            }
            else
            {
                _dragging = false;
            }

            if (zoom != Viewport.Zoom || offset != Viewport.Offset || !cursor.Equals(_cursorPosition))
            {
                _cursorPosition = cursor;
                ShouldRender = true;
            }
        }

        public void PlaceDrawing(DrawingType type)
        {
            PlacingDrawing = new DrawingObject(type);
        }

        public void RemoveDrawing(DrawingObject drawing)
        {
            DrawingObjects.Remove(drawing);
            ShouldRender = true;
        }

        public void Draw(RenderingTime renderingTime)
        {
            Viewport.Arrange(HistoricalBars.Bars);
            OnDraw();
            ShouldRender = false;
        }

        /// <summary>
        /// Adds the bar time and price under the cursor to the drawing being placed; with its last
        /// point the drawing joins the chart's drawings. Nothing is placed on a chart without bars.
        /// </summary>
        private void PlaceDrawingPoint(Point cursor)
        {
            if (Viewport.LastIndex < Viewport.FirstIndex)
                return;

            var index = Math.Max(Viewport.FirstIndex, Math.Min(Viewport.LastIndex, Viewport.XToIndex(cursor.X)));
            PlacingDrawing.Points.Add((Viewport.Bars[index].Time, Viewport.YToPrice(cursor.Y)));
            ShouldRender = true;
            if (PlacingDrawing.Points.Count < PlacingDrawing.PointsNeeded)
                return;

            var placed = PlacingDrawing;
            PlacingDrawing = null;
            DrawingObjects.Add(placed);
            _drawingPlaced.OnNext(placed);
        }

        /// <summary>
        /// Draws the frame on the surface.
        /// </summary>
        protected abstract void OnDraw();

        #endregion
    }
}
