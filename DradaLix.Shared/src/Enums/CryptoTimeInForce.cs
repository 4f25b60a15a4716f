namespace DradaLix.Shared
{
    /// <summary>
    /// Time in force of a crypto or futures order.
    /// </summary>
    public enum CryptoTimeInForce
    {
        Day,
        Gtc
    }
}
