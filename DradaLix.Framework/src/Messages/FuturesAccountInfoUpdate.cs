/*
 * Wraps a FuturesAccountInfo snapshot with a flag set that says which parts of the account
 * changed. The two-argument constructor takes a shallow copy of the account. It keeps the nested
 * TradingStatistic or RiskInfo copy only when that section's flag is set, and leaves the other
 * null, so a receiver can tell which sections the update carries.
 */
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesAccountInfoUpdate : ClientData
    {
        public FuturesAccountInfoUpdateType AccountInfoUpdateType { get; set; }

        public FuturesAccountInfo AccountInfo { get; set; }

        public FuturesAccountInfoUpdate()
        {
            AccountInfoUpdateType = FuturesAccountInfoUpdateType.None;
            AccountInfo = null;
        }

        public FuturesAccountInfoUpdate(FuturesAccountInfo accountInfo, FuturesAccountInfoUpdateType accountInfoUpdateType)
        {
            AccountInfoUpdateType = accountInfoUpdateType;
            FuturesRiskInfo copiedRiskInfo = null;
            FuturesTradingStatistic copiedTradingStatistic = null;

            // Bitwise test, so a combined value such as Statistic | RiskInfo copies both sections.
            if ((accountInfoUpdateType & FuturesAccountInfoUpdateType.Statistic) == FuturesAccountInfoUpdateType.Statistic)
            {
                copiedTradingStatistic = accountInfo.TradingStatistic?.ShallowCopy() as FuturesTradingStatistic;
            }
            if ((accountInfoUpdateType & FuturesAccountInfoUpdateType.RiskInfo) == FuturesAccountInfoUpdateType.RiskInfo)
            {
                copiedRiskInfo = accountInfo.RiskInfo?.ShallowCopy() as FuturesRiskInfo;
            }
            // accountInfo must not be null. Its ShallowCopy already copies both nested objects,
            // but the next two lines overwrite them with the flag-filtered copies.
            AccountInfo = (FuturesAccountInfo) accountInfo.ShallowCopy();
            AccountInfo.RiskInfo = copiedRiskInfo;
            AccountInfo.TradingStatistic = copiedTradingStatistic;
        }
        public override BaseMessage ShallowCopy()
        {
            // Shares the same AccountInfo reference instead of copying it, so a change made
            // through either message is seen by both.
            FuturesAccountInfoUpdate copy = new FuturesAccountInfoUpdate()
            {
                AccountInfo = AccountInfo,
                AccountInfoUpdateType = AccountInfoUpdateType
            };
            return copy;
        }
    }
}
