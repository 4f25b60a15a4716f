// Stands in for the chart engine (DradaLix.Chart): one price bar.

#region using directives
using System;
#endregion

namespace DradaLix.Chart.Models
{
    public class Bar
    {
        public Bar(DateTime time, double open, double high, double low, double close, double volume)
        {
            Time = time;
            Open = open;
            High = high;
            Low = low;
            Close = close;
            Volume = volume;
        }

        /// <summary>The start of the bar's period.</summary>
        public DateTime Time { get; }

        public double Open { get; }

        public double High { get; }

        public double Low { get; }

        public double Close { get; }

        public double Volume { get; }
    }
}
