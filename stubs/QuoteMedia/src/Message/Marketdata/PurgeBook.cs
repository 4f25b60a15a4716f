// Stand-in for QuoteMedia.Streamer.Message.Marketdata.PurgeBook of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// Every order of the symbol's book is gone; the book starts again from the orders that follow.
    /// </summary>
    public class PurgeBook : MarketdataMessage
    {
    }
}
