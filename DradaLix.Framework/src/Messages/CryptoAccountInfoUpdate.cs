/*
 * Wraps a copy of a crypto account info together with flags that say which nested parts the update
 * carries. The flagged constructor copies the account, then keeps only the risk info and trading
 * statistics whose flag is set and leaves the others null.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public class CryptoAccountInfoUpdate : ClientData
    {
        public CryptoAccountInfoUpdate()
        {
            AccountInfoUpdateType = CryptoAccountInfoUpdateType.None;
            AccountInfo = null;
        }

        public CryptoAccountInfoUpdate(CryptoAccountInfo accountInfo, CryptoAccountInfoUpdateType accountInfoUpdateType)
        {
            AccountInfoUpdateType = accountInfoUpdateType;
            CryptoRiskInfo riskInfo = null;
            CryptoTradingStatistic tradingStatistics = null;

            // HasFlag treats the update type as a bit set. A value combining TradingStatistic and
            // RiskInfo copies both, and None copies neither.
            if (accountInfoUpdateType.HasFlag(CryptoAccountInfoUpdateType.TradingStatistic))
            {
                tradingStatistics = accountInfo.TradingStatistic?.ShallowCopy() as CryptoTradingStatistic;
            }

            if (accountInfoUpdateType.HasFlag(CryptoAccountInfoUpdateType.RiskInfo))
            {
                riskInfo = accountInfo.RiskInfo?.ShallowCopy() as CryptoRiskInfo;
            }

            // The account's own ShallowCopy makes nested copies, and the next two lines replace
            // them with the flag-filtered ones. accountInfo must not be null here, because this
            // call and the lines above read it without a check.
            AccountInfo = (CryptoAccountInfo)accountInfo.ShallowCopy();
            AccountInfo.RiskInfo = riskInfo;
            AccountInfo.TradingStatistic = tradingStatistics;
        }

        public CryptoAccountInfoUpdateType AccountInfoUpdateType { get; set; }

        public CryptoAccountInfo AccountInfo { get; set; }

        public override BaseMessage ShallowCopy()
        {
            // The copy shares the same AccountInfo instance instead of copying it, so a change
            // made through either message is seen by both.
            var copy = new CryptoAccountInfoUpdate()
            {
                AccountInfo = AccountInfo,
                AccountInfoUpdateType = AccountInfoUpdateType,
            };
            return copy;
        }
    }
}
