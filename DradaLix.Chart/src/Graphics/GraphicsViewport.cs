// Stands in for the chart engine (DradaLix.Chart): the mapping of bars and prices to pixels.

#region using directives
using System;
using System.Collections.Generic;
using DradaLix.Chart.Graphics.Interfaces;
using DradaLix.Chart.Models;
#endregion

namespace DradaLix.Chart.Graphics
{
    /// <summary>
    /// The newest bar stands at the right edge of the bars area, Offset bars scrolled back; the
    /// price scale takes the strip to its right. Zoom widens or narrows the step between bars.
    /// </summary>
    public class GraphicsViewport : IGraphicsViewport
    {
        #region Constants

        private const int DefaultBarSpacing = 8;
        private const int MinZoom = -6;
        private const int MaxZoom = 32;
        private const int PriceScaleWidth = 70;
        private const int TopMargin = 40;
        private const int BottomMargin = 24;

        #endregion
        #region Fields

        private int _zoom;

        #endregion
        #region Properties

        public Size Size { get; set; }

        /// <summary>
        /// Steps added to the default bar spacing, kept between -6 (2 px) and 32 (40 px).
        /// </summary>
        public int Zoom
        {
            get => _zoom;
            set => _zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
        }

        /// <summary>
        /// How many bars the view is scrolled back from the newest one.
        /// </summary>
        public int Offset { get; set; }

        public IReadOnlyList<Bar> Bars { get; private set; } = new Bar[0];

        public int FirstIndex { get; private set; }

        public int LastIndex { get; private set; } = -1;

        public int BarSpacing => DefaultBarSpacing + Zoom;

        public int BarsAreaWidth => Math.Max(0, Size.Width - PriceScaleWidth);

        public double MinPrice { get; private set; }

        public double MaxPrice { get; private set; }

        #endregion
        #region Methods

        /// <summary>
        /// Picks the bars that fit the bars area and the price range they span. A flat range is
        /// widened by 1 % of the price so that it still has a height.
        /// </summary>
        public void Arrange(IReadOnlyList<Bar> bars)
        {
            Bars = bars;
            LastIndex = bars.Count - 1 - Offset;
            FirstIndex = Math.Max(0, LastIndex - BarsAreaWidth / BarSpacing + 1);
            var (min, max) = (double.MaxValue, double.MinValue);
            for (var i = FirstIndex; i <= LastIndex; i++)
            {
                min = Math.Min(min, bars[i].Low);
                max = Math.Max(max, bars[i].High);
            }
            if (max <= min)
            {
                var padding = Math.Max(Math.Abs(max) * 0.01, 1e-8);
                (min, max) = (max - padding, max + padding);
            }
            (MinPrice, MaxPrice) = (min, max);
        }

        /// <summary>
        /// The centre x of the bar at the index. Example: with a 500 px bars area and 10 px steps
        /// the last visible bar stands at 495 and the one before it at 485.
        /// </summary>
        public float IndexToX(int index) => BarsAreaWidth - (LastIndex - index + 0.5f) * BarSpacing;

        public int XToIndex(float x) => LastIndex - (int)Math.Floor((BarsAreaWidth - x) / BarSpacing);

        /// <summary>
        /// The highest visible price maps to the top margin and the lowest to the bottom margin.
        /// </summary>
        public float PriceToY(double price)
            => TopMargin + (float)((MaxPrice - price) / (MaxPrice - MinPrice) * (Size.Height - TopMargin - BottomMargin));

        public double YToPrice(float y)
            => MaxPrice - (y - TopMargin) / (Size.Height - TopMargin - BottomMargin) * (MaxPrice - MinPrice);

        /// <summary>
        /// The x of the first bar at or after the time (past the newest bar, one step after it).
        /// </summary>
        public float TimeToX(DateTime time)
        {
            var index = 0;
            while (index < Bars.Count && Bars[index].Time < time)
                index++;

            return IndexToX(index);
        }

        #endregion
    }
}
