// Stand-in for QuoteMedia.Streamer.Message.Marketdata.BookOrder of the QuoteMedia streaming SDK.
namespace QuoteMedia.Streamer.Message.Marketdata
{
    /// <summary>
    /// Level 2 order added to, changed in or taken off the book. Size is in shares.
    /// </summary>
    public class BookOrder : MarketdataMessage
    {
        public string OrderReference { get; set; }
        public string MarketMakerId { get; set; }
        public double? Price { get; set; }
        public int? Size { get; set; }
        public OrderSide? OrderSide { get; set; }
        public ChangeType? OrderChangeType { get; set; }
    }
}
