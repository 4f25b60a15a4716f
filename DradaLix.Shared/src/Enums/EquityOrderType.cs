namespace DradaLix.Shared
{
    /// <summary>
    /// Type of an equity order.
    /// </summary>
    public enum EquityOrderType
    {
        Limit,
        Market,
        Stop,
        StopLimit,
        MarketReveal,
        AllMarket,
        Midpoint,
        MidpointPeg
    }
}
