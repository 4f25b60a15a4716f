// Stand-in for QuoteMedia.Streamer.Message.Marketdata.BookDelete of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// Level 2 order taken off the book, named by its reference only.
    /// </summary>
    public class BookDelete : MarketdataMessage
    {
        public string OrderReference { get; set; }
    }
}
