// Stand-in for QuoteMedia.Streamer.Message.Marketdata.PriceData of the QuoteMedia streaming SDK.
using System;

namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// Level 1 summary of the current session: open, high, low, last and volume so far, and the
    /// previous session's close.
    /// </summary>
    public class PriceData : MarketdataMessage
    {
        public DateTime Timestamp { get; set; }
        public double? Open { get; set; }
        public double? High { get; set; }
        public double? Low { get; set; }
        public double? Last { get; set; }
        public long? Volume { get; set; }
        public double? PreviousClose { get; set; }
    }
}
