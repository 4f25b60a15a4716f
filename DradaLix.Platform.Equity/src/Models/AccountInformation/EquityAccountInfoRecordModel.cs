/*
 * Combines an account's general info, risk limits and trading statistics, and derives
 * account-level totals from them. Each message type has its own Update overload, which forwards to
 * the matching part. Risk, statistic and open-PnL updates then rerun RecalculateTradingStatistic
 * so the totals follow the latest inputs. General-info updates do not. Clone and CopyFrom replace
 * the general and risk parts with copies.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.AccountInformation;
using DradaLix.Shared;
using System;

namespace DradaLix.Platform.Equity.Models.AccountInformation
{
    public class EquityAccountInfoRecordModel : AccountInfoRecordModel<EquityAccountInfoModel, EquityTradingStatisticModel, EquityRiskInfoModel, double, int>, ICloneable
    {
        public EquityAccountInfoRecordModel() { }

        public object Clone()
        {
            var clone = (EquityAccountInfoRecordModel) MemberwiseClone();
            // After MemberwiseClone the clone shares every part with the original, so the general
            // and risk parts are replaced here; TradingStatistic stays the same instance in both.
            clone.AccountInfoGeneral = AccountInfoGeneral.CloneAndCast<EquityAccountInfoModel>();
            clone.RiskInfo = RiskInfo.CloneAndCast<EquityRiskInfoModel>();

            return clone;
        }

        public void Update(EquityAccountInfo accountInfo)
        {
            AccountInfoGeneral.Update(accountInfo);
        }

        public void Update(EquityRiskInfo riskInfo)
        {
            RiskInfo.Update(riskInfo);
            RecalculateTradingStatistic();
        }

        public void Update(EquityTradingStatistic tradingStatistic)
        {
            TradingStatistic.Update(tradingStatistic);
            RecalculateTradingStatistic();
        }

        public void Update(EquityAccountOpenUpdate openUpdate)
        {
            // A LastPrice reason writes the open value to OpenPnl. Any other reason writes it to
            // OpenPnlPrint, which feeds TotalPnlPrint instead of TotalPnl.
            if (openUpdate.OpenUpdateReason == EquityOpenUpdateReason.LastPrice)
                TradingStatistic.OpenPnl = openUpdate.Open;
            else
                TradingStatistic.OpenPnlPrint = openUpdate.Open;

            RecalculateTradingStatistic();
        }

        public void CopyFrom(EquityAccountInfoRecordModel accountInfoRecordModel)
        {
            // Only the general and risk parts are taken from the other record; TradingStatistic
            // and the derived totals keep their current values until the next recalculation.
            AccountInfoGeneral = accountInfoRecordModel.AccountInfoGeneral.CloneAndCast<EquityAccountInfoModel>();
            RiskInfo = accountInfoRecordModel.RiskInfo.CloneAndCast<EquityRiskInfoModel>();
        }

        /// <summary>
        /// Example: MaxBp 100000, BpMultiplier 4, UsedBp 30000, PendBp 5000, OpenPnl 200, Close 500
        /// and Commissions 50 give TotalPnl 650, UsedBP 25000, AvailableBp 70000, CurrentEquity
        /// 25000 and AvblBalance (100000 - 30000 + 200) / 4 = 17550.
        /// </summary>
        private void RecalculateTradingStatistic()
        {
            TotalPnl = TradingStatistic.OpenPnl + TradingStatistic.Close - TradingStatistic.Commissions;
            TotalPnlPrint = TradingStatistic.OpenPnlPrint + TradingStatistic.Close - TradingStatistic.Commissions;
            MaxBP = RiskInfo.MaxBp;
            UsedBP = TradingStatistic.UsedBp - TradingStatistic.PendBp;
            AvailableBp = RiskInfo.MaxBp - TradingStatistic.UsedBp;
            CurrentEquity = RiskInfo.MaxBp / RiskInfo.BpMultiplier;
            AvblBalance = (RiskInfo.MaxBp - TradingStatistic.UsedBp + TradingStatistic.OpenPnl) / RiskInfo.BpMultiplier;
        }
    }
}
