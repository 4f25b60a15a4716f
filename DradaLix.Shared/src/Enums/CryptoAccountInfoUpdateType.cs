using System;

namespace DradaLix.Shared
{
    /// <summary>
    /// Which parts of a crypto account an update carries.
    /// </summary>
    [Flags]
    public enum CryptoAccountInfoUpdateType
    {
        None = 0,
        BaseInfo = 1,
        RiskInfo = 2,
        TradingStatistic = 4
    }
}
