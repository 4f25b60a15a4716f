namespace DradaLix.Shared
{
    /// <summary>
    /// Order state shown by the crypto and futures order status views.
    /// </summary>
    public enum CryptoOrderStatus
    {
        SENDING,
        PENDING,
        EXECUTED,
        REJECTED,
        CANCELED,
        CANCEL_SENDING,
        CANCEL_SENT,
        CANCEL_REJECTED
    }
}
