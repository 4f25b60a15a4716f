// Stand-in for QuoteMedia.Streamer.Message.Marketdata.Quote of the QuoteMedia streaming SDK.
using System;

namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// Level 1 best bid and ask. Sizes are in shares.
    /// </summary>
    public class Quote : MarketdataMessage
    {
        public DateTime Timestamp { get; set; }
        public double? BidPrice { get; set; }
        public int? BidSize { get; set; }
        public string BidExchange { get; set; }
        public double? AskPrice { get; set; }
        public int? AskSize { get; set; }
        public string AskExchange { get; set; }
    }
}
