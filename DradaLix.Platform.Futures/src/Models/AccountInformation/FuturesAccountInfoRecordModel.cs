/*
 * Combines an account's general info, risk settings and trading statistics into one record and
 * keeps its derived totals current. Risk, statistic and open-PnL updates each end in
 * RecalculateTradingStatistic. The general info update and CopyFrom do not touch the derived
 * values.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.AccountInformation;
using DradaLix.Shared;
using System;

namespace DradaLix.Platform.Futures.Models.AccountInformation
{
    public class FuturesAccountInfoRecordModel : AccountInfoRecordModel<FuturesAccountInfoModel, FuturesTradingStatisticModel, FuturesRiskInfoModel, decimal, decimal>, ICloneable
    {
        public FuturesAccountInfoRecordModel()
        {
        }

        public object Clone()
        {
            var clonedRecord = (FuturesAccountInfoRecordModel) MemberwiseClone();
            // Only AccountInfoGeneral and RiskInfo get fresh clones. TradingStatistic keeps the
            // reference copied by MemberwiseClone, so the clone and the original share it.
            clonedRecord.AccountInfoGeneral = AccountInfoGeneral.CloneAndCast<FuturesAccountInfoModel>();
            clonedRecord.RiskInfo = RiskInfo.CloneAndCast<FuturesRiskInfoModel>();

            return clonedRecord;
        }

        public void Update(FuturesAccountInfo accountInfo)
        {
            AccountInfoGeneral.Update(accountInfo);
        }

        public void Update(FuturesRiskInfo riskInfo)
        {
            RiskInfo.Update(riskInfo);

            RecalculateTradingStatistic();
        }

        public void Update(FuturesTradingStatistic tradingStatistic)
        {
            TradingStatistic.Update(tradingStatistic);

            RecalculateTradingStatistic();
        }

        public void Update(AccountFuturesOpenUpdate openUpdate)
        {
            // Quote-driven updates set OpenPnl, which feeds TotalPnl and CurrentEquity. Every
            // other reason sets OpenPnlPrint, which feeds only TotalPnlPrint.
            if (openUpdate.OpenUpdateReason == CryptoOpenUpdateReason.Quote)
			{
				TradingStatistic.OpenPnl = openUpdate.Open;
            }
            else
            {
                TradingStatistic.OpenPnlPrint = openUpdate.Open;
            }

            RecalculateTradingStatistic();
        }


        public void CopyFrom(FuturesAccountInfoRecordModel accountInfoRecordModel)
        {
            // Replaces only the general and risk info, with clones of the source. Trading
            // statistics and derived totals stay as they are until the next recalculating update.
            AccountInfoGeneral = accountInfoRecordModel.AccountInfoGeneral.CloneAndCast<FuturesAccountInfoModel>();
            RiskInfo = accountInfoRecordModel.RiskInfo.CloneAndCast<FuturesRiskInfoModel>();
        }

        /// <summary>
        /// Example: MaxBp 1000, UsedBp 400 and multiplier 4 give AvailableBp 600 and AvblBalance
        /// 150. OpenPnl 40 then gives CurrentEquity 160. With a zero multiplier both values keep
        /// their previous state.
        /// </summary>
        private void RecalculateTradingStatistic()
        {
            // Example: OpenPnl 40, Close 25 and Commissions 5 give TotalPnl 60.
            TotalPnl = TradingStatistic.OpenPnl + TradingStatistic.Close - TradingStatistic.Commissions;
            TotalPnlPrint = TradingStatistic.OpenPnlPrint + TradingStatistic.Close - TradingStatistic.Commissions;
            MaxBP = RiskInfo.MaxBp;
            // Pending buying power is subtracted here but not from AvailableBp below, which uses
            // the full UsedBp.
            UsedBP = TradingStatistic.UsedBp - TradingStatistic.PendBp;
            AvailableBp = RiskInfo.MaxBp - TradingStatistic.UsedBp;
            if (RiskInfo.BpMultiplier != 0)
            {
                AvblBalance = (RiskInfo.MaxBp - TradingStatistic.UsedBp) / RiskInfo.BpMultiplier;
                CurrentEquity = AvblBalance + TradingStatistic.OpenPnl / RiskInfo.BpMultiplier;
            }

        }

    }
}
