namespace DradaLix.Shared
{
    /// <summary>
    /// Type of a crypto or futures order.
    /// </summary>
    public enum CryptoOrderType
    {
        Market,
        Limit,
        Stop,
        StopLimit,
        Ioc,
        Quick,
        TrailingStop
    }
}
