namespace DradaLix.Shared
{
    /// <summary>
    /// Which side of the best bid and offer a quote updates.
    /// </summary>
    public enum EquityQuoteUpdateReason
    {
        BboBid,
        BboAsk
    }
}
