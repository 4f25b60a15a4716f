namespace DradaLix.Shared
{
    /// <summary>
    /// Outcome of a crypto historical data request.
    /// </summary>
    public enum CryptoHistoricalResponseCode
    {
        Success,
        Error
    }
}
