using System;

namespace DradaLix.Shared
{
    /// <summary>
    /// Crypto market data kinds a subscription asks for.
    /// </summary>
    [Flags]
    public enum CryptoSubscriptionDataType : byte
    {
        None = 0
    }
}
