// Stand-in for QuoteMedia.Streamer.Message.Marketdata.Trade of the QuoteMedia streaming SDK.
using System;

namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// Level 1 trade (print). Size is in shares.
    /// </summary>
    public class Trade : MarketdataMessage
    {
        public DateTime Timestamp { get; set; }
        public double? Price { get; set; }
        public int? Size { get; set; }
        public string Exchange { get; set; }
    }
}
