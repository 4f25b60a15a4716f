// Stands in for the chart engine (DradaLix.Chart): the chart component without its drawing surface.
namespace DradaLix.Chart.Framework
{
    #region using directives
    using System;
    using System.Collections.Generic;
    using DradaLix.Chart.Enums;
    using DradaLix.Chart.Graphics;
    using DradaLix.Chart.Models;
    using DradaLix.Chart.Models.Serializations.Indicators;
    using DradaLix.Chart.Themes.Oles.DarkBlue;
    #endregion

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
        /// dragging with the main button held scrolls by whole bars, to the right into older bars.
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
                    (_dragging, _dragStartX, _dragStartOffset) = (true, cursor.X, offset);

                var dragged = _dragStartOffset + (int)((cursor.X - _dragStartX) / Viewport.BarSpacing);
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

        public void Draw(RenderingTime renderingTime)
        {
            Viewport.Arrange(HistoricalBars.Bars);
            OnDraw();
            ShouldRender = false;
        }

        /// <summary>
        /// Draws the frame on the surface.
        /// </summary>
        protected abstract void OnDraw();

        #endregion
    }
}
