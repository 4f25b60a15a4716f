namespace DradaLix.Shared
{
    /// <summary>
    /// Book side of a crypto update or print.
    /// </summary>
    public enum CryptoDataSide
    {
        Bid,
        Ask
    }
}
