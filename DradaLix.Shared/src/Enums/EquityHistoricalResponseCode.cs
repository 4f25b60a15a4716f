namespace DradaLix.Shared
{
    /// <summary>
    /// Outcome of an equity historical data request.
    /// </summary>
    public enum EquityHistoricalResponseCode
    {
        Success,
        Error
    }
}
