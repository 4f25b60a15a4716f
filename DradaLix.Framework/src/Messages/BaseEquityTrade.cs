using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Base of the equity and commodity trades: what was executed, at which price and how much remains.
    /// </summary>
    public abstract class BaseEquityTrade : UserExecutionData
    {
        #region Properties

        public string Symbol { get; set; }

        public EquityOrderSide Side { get; set; }

        public EquityOrderType OrderType { get; set; }

        public EquityTimeInForce TimeInForce { get; set; }

        public double EntryPrice { get; set; }

        public double ExecPrice { get; set; }

        public double Commission { get; set; }

        public int EntryShares { get; set; }

        public int ExecShares { get; set; }

        public int RemainShares { get; set; }

        public string Route { get; set; }

        public string Method { get; set; }

        #endregion
    }
}
