namespace DradaLix.Shared
{
    /// <summary>
    /// Why an open position or account value was recomputed.
    /// </summary>
    public enum CryptoOpenUpdateReason
    {
        BidAsk,
        Last,
        Quote,
        TopOfBook
    }
}
