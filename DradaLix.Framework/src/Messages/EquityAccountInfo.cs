using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// An equity account with its risk limits and trading figures.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class EquityAccountInfo : ClientData
    {
        #region Properties

        public string AccountName { get; set; }

        public ContractType ContractType { get; set; }

        public EquityTradingStatistic TradingStatistic { get; set; } = new EquityTradingStatistic();

        public EquityRiskInfo RiskInfo { get; set; } = new EquityRiskInfo();

        public string RiskInfoName { get; set; }

        public bool IsLocked { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsOvernightsEnabled { get; set; }

        public bool UseSmartRoute { get; set; }

        public int GroupId { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The risk and statistic objects are copied too, so the clone does not share them.
        /// </summary>
        public override BaseMessage ShallowCopy()
        {
            var clone = (EquityAccountInfo)base.ShallowCopy();
            clone.RiskInfo = RiskInfo?.ShallowCopy() as EquityRiskInfo;
            clone.TradingStatistic = TradingStatistic?.ShallowCopy() as EquityTradingStatistic;
            return clone;
        }

        #endregion
    }
}
