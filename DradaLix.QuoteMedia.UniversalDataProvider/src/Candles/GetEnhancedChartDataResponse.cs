using System;
using System.Collections.Generic;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Candles
{
    /// <summary>
    /// Answer of the feed's chart data call (getEnhancedChartData.json): intraday requests fill
    /// Results.Intraday, end-of-day requests (datatype=eod) fill Results.History.
    /// </summary>
    public class GetEnhancedChartDataResponse
    {
        public ChartResults Results { get; set; }
    }

    public class ChartResults
    {
        public List<IntradayChart> Intraday { get; set; }

        public List<HistoryChart> History { get; set; }
    }

    /// <summary>
    /// One symbol's intraday bars, oldest first.
    /// </summary>
    public class IntradayChart
    {
        public List<IntervalCandle> Interval { get; set; }
    }

    /// <summary>
    /// An intraday bar, stamped with its start time in UTC.
    /// </summary>
    public class IntervalCandle
    {
        public DateTime StartDateTime { get; set; }

        public float Open { get; set; }

        public float High { get; set; }

        public float Low { get; set; }

        public float Close { get; set; }

        public long Volume { get; set; }
    }

    /// <summary>
    /// One symbol's end-of-day bars (a day, week or month each).
    /// </summary>
    public class HistoryChart
    {
        public List<EodCandle> EodData { get; set; }
    }

    public class EodCandle
    {
        public DateTime Date { get; set; }

        public double Open { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Close { get; set; }

        public long Volume { get; set; }
    }
}
