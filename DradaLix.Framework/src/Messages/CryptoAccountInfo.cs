/*
 * Holds one crypto account's contract type, flags, commission rates, risk limits and trading
 * statistics as an exported packet. ShallowCopy gives the clone its own copies of the risk info
 * and statistics objects, made through their own ShallowCopy, so changing those on the clone
 * leaves the source untouched. All other properties come from the base copy. ToString builds a
 * multi-line text summary from the statistics and the risk info.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoAccountInfo : ClientData
    {
        public string AccountName { get; set; }

        /// <summary>
        /// Sözleşme tipi (Vadesiz/Vadeli).
        /// </summary>
        public ContractType ContractType { get; set; }

        /// <summary>
        /// Starts non-null so that ToString and the copies can read it, but it can still be set to
        /// null later.
        /// </summary>
        public CryptoTradingStatistic TradingStatistic { get; set; } = new CryptoTradingStatistic();

        public CryptoRiskInfo RiskInfo { get; set; } = new CryptoRiskInfo();

        public string RiskInfoName { get; set; }

        public bool IsLocked { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsOvernightsEnabled { get; set; }
        public bool UseSmartRoute { get; set; }
        public CryptoMarketCommission CommissionRate { get; set; }

        public int GroupId { get; set; }

        public override BaseMessage ShallowCopy()
        {
            // The nested objects are copied first so that the clone's references can be replaced
            // with these separate instances. A null RiskInfo or TradingStatistic stays null
            // through the ?. operator.
            var riskInfo = RiskInfo?.ShallowCopy() as CryptoRiskInfo;
            var tradingStatistic = TradingStatistic?.ShallowCopy() as CryptoTradingStatistic;
            var clone = (CryptoAccountInfo)base.ShallowCopy();
            // CryptoMarketCommission is a struct, so this assignment copies its three values.
            clone.CommissionRate = CommissionRate;
            clone.RiskInfo = riskInfo;
            clone.TradingStatistic = tradingStatistic;
            return clone;
        }

        public override string ToString()
        {
            // Reads TradingStatistic and RiskInfo without null checks, so it throws if either one
            // was set to null. An alignment such as ,4 right-pads to at least four characters and
            // ,-4 left-aligns. F uses the culture's default number of decimals.
            return
                $"CrptAccInfo: Name={AccountName}    \r\n" +
                $"BP Used/Max={TradingStatistic.UsedBp,4:F}/{RiskInfo.CryptoMaxBp,-4:F}   \r\n" +
                $"Open/Close={TradingStatistic.Open,3:F}/{TradingStatistic.Close,-3:F}\r\n" +
                $"MonthlyClose={TradingStatistic.MonthlyClose,-3:F}\r\n" +
                $"Tickets/Shares/ExecShares={TradingStatistic.ExecutedTicketsAtDay,2:F}/{TradingStatistic.SharesAtDay,-4:F}/{TradingStatistic.ExecutedSharesAtDay,-4:F}\r\n" +
                $"AcceptedShares={TradingStatistic.AcceptedSharesCount}\r\n" +
                $"ClosePendBP={TradingStatistic.ClosePendBp:F}\r\n" +
                $"Locked={IsLocked}";
        }
    }
}
