using System;

namespace DradaLix.Shared
{
    /// <summary>
    /// Which parts of a futures account an update carries.
    /// </summary>
    [Flags]
    public enum FuturesAccountInfoUpdateType
    {
        None = 0,
        Common = 1,
        RiskInfo = 2,
        Statistic = 4
    }
}
