namespace DradaLix.Shared
{
    /// <summary>
    /// Kind of a crypto market data message.
    /// </summary>
    public enum CryptoMarketDataType
    {
        OrderBook,
        OrderBookUpdate,
        Print,
        Quote,
        Ticker
    }
}
