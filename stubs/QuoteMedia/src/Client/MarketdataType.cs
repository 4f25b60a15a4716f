// Stand-in for QuoteMedia.Streamer.Client.MarketdataType of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Client
{
    /// <summary>
    /// What a subscription asks for: Quote, Trade and PriceData are the level 1 messages of the same
    /// names; OrderBook gives BookOrder, BookDelete, PurgeBook and MMQuote.
    /// </summary>
    public enum MarketdataType
    {
        Quote,
        Trade,
        PriceData,
        OrderBook
    }
}
