using System;

namespace DradaLix.Shared
{
    /// <summary>
    /// Equity market data kinds a subscription asks for.
    /// </summary>
    [Flags]
    public enum EquitySubscriptionDataType : byte
    {
        None = 0,
        Print = 1,
        Level2 = 2,
        All = Print | Level2
    }
}
