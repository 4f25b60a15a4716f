/*
 * Keeps one crypto account's record, made of general info, risk info and trading statistic
 * submodels plus derived totals. Each Update overload sends its message type to the matching
 * submodel. Risk, statistic and open P&L updates then call RecalculateTradingStatistic, which
 * rebuilds total P&L, buying power, balance and equity from the current submodels. General-info
 * updates skip the recalculation, because none of the derived values read that part. Clone and
 * CopyFrom give the general and risk parts fresh copies; the trading statistic is not copied by
 * either.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Models.AccountInformation;
using DradaLix.Platform.Utils;
using DradaLix.Shared;
using System;

namespace DradaLix.Platform.Crypto.Models.AccountInformation
{
    public class CryptoAccountInfoRecordModel : AccountInfoRecordModel<CryptoAccountInfoModel,
        CryptoTradingStatisticModel, CryptoRiskInfoModel, decimal, decimal>, ICloneable
    {
        //------------------------------------------------------------------------------
        public CryptoAccountInfoRecordModel()
        {
        }
        #region public object Clone()
        //------------------------------------------------------------------------------
        public object Clone()
        {
            // MemberwiseClone copies references, so at this point the clone shares every submodel
            // with the original. TradingStatistic stays shared after this method returns.
            var account = (CryptoAccountInfoRecordModel)MemberwiseClone();

            // Replacing these two with copies means later edits to the clone's general or risk
            // info do not reach the original.
            account.AccountInfoGeneral = AccountInfoGeneral.CloneAndCast<CryptoAccountInfoModel>();
            account.RiskInfo = RiskInfo.CloneAndCast<CryptoRiskInfoModel>();
            return account;
        }
        #endregion
        #region public void Update(CryptoAccountInfo accountInfo)
        //------------------------------------------------------------------------------
        public void Update(CryptoAccountInfo accountInfo)
        {
            // No recalculation here, because no derived total depends on the general info.
            AccountInfoGeneral.Update(accountInfo);
        }
        #endregion
        #region public void Update(CryptoRiskInfo riskInfo)
        //------------------------------------------------------------------------------
        public void Update(CryptoRiskInfo riskInfo)
        {
            RiskInfo.Update(riskInfo);
            // MaxBp and BpMultiplier feed MaxBP, AvailableBp, AvblBalance and CurrentEquity, so
            // new risk info needs a recalculation.
            RecalculateTradingStatistic();
        }
        #endregion
        #region public void Update(CryptoTradingStatistic tradingStatistic)
        //------------------------------------------------------------------------------
        public void Update(CryptoTradingStatistic tradingStatistic)
        {
            TradingStatistic.Update(tradingStatistic);
            RecalculateTradingStatistic();
        }
        #endregion
        #region public void Update(AccountCryptoOpenUpdate openUpdate)
        //------------------------------------------------------------------------------
        public void Update(AccountCryptoOpenUpdate openUpdate)
        {
            // A BidAsk reason updates the quote-based OpenPnl. Every other reason updates the
            // print-based OpenPnlPrint. Both feed their own TotalPnl figure.
            if (openUpdate.OpenUpdateReason == CryptoOpenUpdateReason.BidAsk)
            {
                TradingStatistic.OpenPnl = openUpdate.Open;
            }
            else
            {
                TradingStatistic.OpenPnlPrint = openUpdate.Open;
            }

            RecalculateTradingStatistic();
        }
        #endregion
        #region public void CopyFrom(CryptoAccountInfoRecordModel accountInfoRecordModel)
        //------------------------------------------------------------------------------
        public void CopyFrom(CryptoAccountInfoRecordModel accountInfoRecordModel)
        {
            // Only the general and risk parts are replaced. Trading statistics and derived totals
            // stay as they are, and no recalculation runs, so the totals keep their values until
            // the next risk, statistic or open update.
            AccountInfoGeneral = accountInfoRecordModel.AccountInfoGeneral.CloneAndCast<CryptoAccountInfoModel>();
            RiskInfo = accountInfoRecordModel.RiskInfo.CloneAndCast<CryptoRiskInfoModel>();
        }
        #endregion
        #region private void RecalculateTradingStatistic()
        //--------------------------------------------------------------------------
        private void RecalculateTradingStatistic()
        {
            // Example: OpenPnl 50, Close 20 and Commissions 5 give TotalPnl 65. TotalPnlPrint uses
            // OpenPnlPrint in place of OpenPnl.
            TotalPnl = TradingStatistic.OpenPnl + TradingStatistic.Close - TradingStatistic.Commissions;
            TotalPnlPrint = TradingStatistic.OpenPnlPrint + TradingStatistic.Close - TradingStatistic.Commissions;
            MaxBP = RiskInfo.MaxBp;
            // UsedBP leaves out pending buying power: UsedBp 400 with PendBp 100 gives 300.
            // AvailableBp still subtracts the full UsedBp, so 1000 less 400 gives 600.
            UsedBP = TradingStatistic.UsedBp - TradingStatistic.PendBp;
            AvailableBp = RiskInfo.MaxBp - TradingStatistic.UsedBp;
            // Dividing by BpMultiplier turns buying power into balance, e.g. MaxBp 1000, UsedBp
            // 400, multiplier 2 gives 300; with a zero multiplier both values keep their previous state.
            if (RiskInfo.BpMultiplier != 0)
            {
                AvblBalance = (RiskInfo.MaxBp - TradingStatistic.UsedBp) / RiskInfo.BpMultiplier;
                // Continuing the example above, an OpenPnl of 50 with multiplier 2 adds 25, so
                // CurrentEquity is 325.
                CurrentEquity = AvblBalance + TradingStatistic.OpenPnl / RiskInfo.BpMultiplier;
            }
        }
        #endregion
    }
}
