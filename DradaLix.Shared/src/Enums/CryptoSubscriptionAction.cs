namespace DradaLix.Shared
{
    /// <summary>
    /// Whether a market data request starts or stops a subscription.
    /// </summary>
    public enum CryptoSubscriptionAction
    {
        Subscribe,
        Unsubscribe
    }
}
