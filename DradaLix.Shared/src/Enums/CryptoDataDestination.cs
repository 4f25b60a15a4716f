namespace DradaLix.Shared
{
    /// <summary>
    /// Where an order book belongs.
    /// </summary>
    public enum CryptoDataDestination
    {
        Inline,
        Internalization,
        CombinedCryptoQuote
    }
}
