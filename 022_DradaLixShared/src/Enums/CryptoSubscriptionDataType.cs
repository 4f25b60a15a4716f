namespace DradaLix.Shared
{
    using System;

    /// <summary>
    /// Crypto market data kinds a subscription asks for.
    /// </summary>
    [Flags]
    public enum CryptoSubscriptionDataType : byte
    {
        None = 0
    }
}
