// Stand-in for QuoteMedia.Streamer.Message.Marketdata.MarketdataMessage of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// Base of every market data message the stream hands to OnMessage.
    /// </summary>
    public abstract class MarketdataMessage
    {
        public string Symbol { get; set; }
    }
}
