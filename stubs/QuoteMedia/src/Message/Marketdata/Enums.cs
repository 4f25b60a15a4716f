// Stand-in for the enums OrderSide and ChangeType of QuoteMedia.Streamer.Message.Marketdata.
namespace QuoteMedia.Streamer.Message.Marketdata
{
    public enum OrderSide
    {
        Buy,
        Sell
    }

    /// <summary>
    /// What happened to a book order. Canceled and Deleted take it off the book; the others add or
    /// change it.
    /// </summary>
    public enum ChangeType
    {
        Added,
        Updated,
        Canceled,
        Deleted
    }
}
