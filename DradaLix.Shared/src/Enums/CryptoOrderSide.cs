namespace DradaLix.Shared
{
    /// <summary>
    /// Side of a crypto or futures order.
    /// </summary>
    public enum CryptoOrderSide
    {
        Undefined,
        Buy,
        Sell,
        Short
    }
}
