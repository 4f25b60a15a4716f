/*
 * Carries an equity account snapshot together with flags that say which parts of it changed. The
 * two-argument constructor shallow-copies the account and keeps the risk info and trading
 * statistic only when the matching flag is set, leaving them null otherwise. A receiver therefore
 * sees only the flagged sub-objects.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class EquityAccountInfoUpdate : ClientData
    {
        public EquityAccountInfoUpdateType AccountInfoUpdateType { get; set; }

        public EquityAccountInfo AccountInfo { get; set; }

        public EquityAccountInfoUpdate()
        {
            AccountInfoUpdateType = EquityAccountInfoUpdateType.None;
            AccountInfo = null;
        }

        public EquityAccountInfoUpdate(EquityAccountInfo equityAccountInfo, EquityAccountInfoUpdateType accountInfoUpdateType)
        {
            AccountInfoUpdateType = accountInfoUpdateType;
            EquityRiskInfo equityRiskInfo = null;
            EquityTradingStatistic equityTradingStatistic = null;

            // The two flags can be combined. If a flag is set but the source sub-object is null,
            // the null-conditional leaves the result null.
            if (accountInfoUpdateType.HasFlag(EquityAccountInfoUpdateType.TradingStatisticUpdate))
                equityTradingStatistic = equityAccountInfo.TradingStatistic?.ShallowCopy() as EquityTradingStatistic;

            if (accountInfoUpdateType.HasFlag(EquityAccountInfoUpdateType.RiskInfoUpdate))
                equityRiskInfo = equityAccountInfo.RiskInfo?.ShallowCopy() as EquityRiskInfo;

            // The copy's RiskInfo and TradingStatistic are overwritten after copying, so unflagged
            // parts are cleared even when the source account had them.
            AccountInfo = (EquityAccountInfo)equityAccountInfo.ShallowCopy();
            AccountInfo.RiskInfo = equityRiskInfo;
            AccountInfo.TradingStatistic = equityTradingStatistic;
        }

        public override BaseMessage ShallowCopy()
        {
            // Only the two references are copied, so the returned message shares the same
            // AccountInfo object as this one.
            EquityAccountInfoUpdate equityAccountUpdate = new EquityAccountInfoUpdate
            {
                AccountInfo = AccountInfo,
                AccountInfoUpdateType = AccountInfoUpdateType
            };

            return equityAccountUpdate;
        }
    }
}
