using System;

namespace DradaLix.Shared
{
    /// <summary>
    /// Which parts of an equity account an update carries.
    /// </summary>
    [Flags]
    public enum EquityAccountInfoUpdateType
    {
        None = 0,
        AccountInfoUpdate = 1,
        RiskInfoUpdate = 2,
        TradingStatisticUpdate = 4
    }
}
