// Stand-in for QuoteMedia.Streamer.Message.Marketdata.MMQuote of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// A market maker's level 2 quote. Sizes are in units of SharesPerSizeUnit shares.
    /// </summary>
    public class MMQuote : MarketdataMessage
    {
        public string MarketMakerId { get; set; }
        public double? BidPrice { get; set; }
        public double? AskPrice { get; set; }
        public int? BidSize { get; set; }
        public int? AskSize { get; set; }
        public int? SharesPerSizeUnit { get; set; }
    }
}
