namespace DradaLix.Shared
{
    /// <summary>
    /// Candle size of a crypto historical data request.
    /// </summary>
    public enum CryptoCandleTimeFrame
    {
    }
}
