using System;
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesAccountInfo : ClientData
    {
        /// <summary>
        /// user friendly name
        /// </summary>
        public string AccountName { get; set; }

        public ContractType ContractType { get; set; }

        public FuturesTradingStatistic TradingStatistic { get; set; } = new FuturesTradingStatistic();

        /// <summary>
        /// Risk Category by CPA internal name
        /// </summary>
        public string RiskInfoName { get; set; }

        public FuturesRiskInfo RiskInfo { get; set; } = new FuturesRiskInfo();

        /// <summary>
        /// yields true, if this account is locked, in cryptoEngine accounts cannot be locked
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// equals to true, if this account is trading locked
        /// </summary>
        public bool IsEnabled { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsOvernightsEnabled { get; set; }

        /// <summary>
        /// defines if smart routing is engaged
        /// </summary>
        public bool UseSmartRoute { get; set; }

        public FuturesMarketCommission CommissionRate { get; set; }

        /// <summary>
        /// ID of Group where account belongs to, 0 if group has been cancelled
        /// </summary>
        public int GroupId { get; set; }

        /// <summary>
        /// Risk info and statistics are copied one level down so the copy can have them replaced or
        /// changed without touching this instance; CommissionRate is shared by reference.
        /// </summary>
        public override BaseMessage ShallowCopy()
        {
            FuturesRiskInfo copiedRiskInfo = RiskInfo?.ShallowCopy() as FuturesRiskInfo;
            FuturesTradingStatistic copiedTradingStatistic = TradingStatistic?.ShallowCopy() as FuturesTradingStatistic;
            FuturesAccountInfo copy = (FuturesAccountInfo) base.ShallowCopy();
            copy.CommissionRate = CommissionRate;
            copy.RiskInfo = copiedRiskInfo;
            copy.TradingStatistic = copiedTradingStatistic;
            return copy;
        }

        public override string ToString()
        {
            // Multi-line log text; it reads TradingStatistic and RiskInfo without null checks, so
            // both must be set.
            return String.Format(
                "CrptAccInfo: Name={0}    \r\nBP Used/Max={1,4:F}/{2,-4:F}   \r\nOpen/Close={3,3:F}/{4,-3:F}\r\nMonthlyClose={5,-3:F}\r\nTickets/Shares/ExecShares={6,2:F}/{7,-4:F}/{8,-4:F}\r\nAcceptedShares={9}\r\nClosePendBP={10:F}\r\nLocked={11}", 
                AccountName, TradingStatistic.UsedBp,
                RiskInfo.FuturesMaxBp, TradingStatistic.Open, TradingStatistic.Close, TradingStatistic.MonthlyClose,
                TradingStatistic.ExecutedTicketsAtDay, TradingStatistic.SharesAtDay, TradingStatistic.ExecutedSharesAtDay,TradingStatistic.AcceptedSharesCount, TradingStatistic.ClosePendBp,
                IsLocked);
        }
    }
}
