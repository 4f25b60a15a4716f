namespace DradaLix.Shared
{
    /// <summary>
    /// Why an equity market data request was refused.
    /// </summary>
    public enum EquityMarketDataRejectReason
    {
    }
}
