/*
 * Converts equity account data in both directions between the EquityAccountInfo message and
 * EquityAccountInfoRecordModel. A message becomes a fresh record model by applying its general,
 * risk and trading-statistic parts in turn. A record model becomes a message either for a plain
 * save or for a request that flips the lock or enable flag. CopyFrom moves the overnight flag and
 * the risk settings from one record model into another.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Models.AccountInformation;
using System.Collections.ObjectModel;

namespace DradaLix.Platform.Equity.Extensions
{
    public static class AccountInfoRecordExtension
    {
        /// <summary>
        /// Fills a new model through its Update overloads, first from the message itself and then
        /// from its risk and trading-statistic parts. A null part is skipped, so that section keeps
        /// whatever the constructor gave it.
        /// </summary>
        public static EquityAccountInfoRecordModel ToAccountInfoRecordModel(this EquityAccountInfo accountInfo)
        {
            EquityAccountInfoRecordModel equityAccountInfoRecordModel = new EquityAccountInfoRecordModel();

            equityAccountInfoRecordModel.Update(accountInfo);
            if (accountInfo.RiskInfo != null)
                equityAccountInfoRecordModel.Update(accountInfo.RiskInfo);

            if (accountInfo.TradingStatistic != null)
                equityAccountInfoRecordModel.Update(accountInfo.TradingStatistic);

            return equityAccountInfoRecordModel;
        }

        /// <summary>
        /// Carries every flag over unchanged. The risk section is sent twice: once by name through
        /// RiskInfoName and once in full through ToDradaLixRiskInfo. AccountInfoGeneral and
        /// RiskInfo are dereferenced directly, so both must be non-null. Trading statistics are not
        /// put into the message.
        /// </summary>
        public static EquityAccountInfo ToDradaLixAccountInfo(this EquityAccountInfoRecordModel accountInfo)
        {
            return new EquityAccountInfo
            {
                AccountName = accountInfo.AccountInfoGeneral.Name,
                IsLocked = accountInfo.AccountInfoGeneral.IsLocked,
                IsEnabled = accountInfo.AccountInfoGeneral.IsEnabled,
                ContractType = accountInfo.AccountInfoGeneral.ContractType,
                IsOvernightsEnabled = accountInfo.AccountInfoGeneral.IsOvernightsEnabled,
                RiskInfoName = accountInfo.RiskInfo.RiskInfoName,
                UseSmartRoute = accountInfo.AccountInfoGeneral.UseSmartRoute,
                IsDeleted = accountInfo.IsDeleted,
                GroupId = accountInfo.AccountInfoGeneral.GroupId,
                RiskInfo = accountInfo.RiskInfo.ToDradaLixRiskInfo()
            };
        }

        /// <summary>
        /// Same mapping as ToDradaLixAccountInfo except that IsLocked is inverted. A model with
        /// IsLocked true yields a message with false, and false yields true. The model itself is
        /// not changed.
        /// </summary>
        public static EquityAccountInfo GetAccountInfoForLockRequest(this EquityAccountInfoRecordModel accountInfo)
        {
            return new EquityAccountInfo
            {
                AccountName = accountInfo.AccountInfoGeneral.Name,
                IsLocked = !accountInfo.AccountInfoGeneral.IsLocked,
                IsEnabled = accountInfo.AccountInfoGeneral.IsEnabled,
                ContractType = accountInfo.AccountInfoGeneral.ContractType,
                IsOvernightsEnabled = accountInfo.AccountInfoGeneral.IsOvernightsEnabled,
                RiskInfoName = accountInfo.RiskInfo.RiskInfoName,
                UseSmartRoute = accountInfo.AccountInfoGeneral.UseSmartRoute,
                IsDeleted = accountInfo.IsDeleted,
                GroupId = accountInfo.AccountInfoGeneral.GroupId,
                RiskInfo = accountInfo.RiskInfo.ToDradaLixRiskInfo()
            };
        }

        /// <summary>
        /// Same mapping again with only IsEnabled inverted. An enabled account (true) produces
        /// IsEnabled false, while IsLocked passes through as it is.
        /// </summary>
        public static EquityAccountInfo GetAccountInfoForDisableRequest(this EquityAccountInfoRecordModel accountInfo)
        {
            return new EquityAccountInfo
            {
                AccountName = accountInfo.AccountInfoGeneral.Name,
                IsLocked = accountInfo.AccountInfoGeneral.IsLocked,
                IsEnabled = !accountInfo.AccountInfoGeneral.IsEnabled,
                ContractType = accountInfo.AccountInfoGeneral.ContractType,
                IsOvernightsEnabled = accountInfo.AccountInfoGeneral.IsOvernightsEnabled,
                RiskInfoName = accountInfo.RiskInfo.RiskInfoName,
                UseSmartRoute = accountInfo.AccountInfoGeneral.UseSmartRoute,
                IsDeleted = accountInfo.IsDeleted,
                GroupId = accountInfo.AccountInfoGeneral.GroupId,
                RiskInfo = accountInfo.RiskInfo.ToDradaLixRiskInfo()
            };
        }

        /// <summary>
        /// Only the overnight flag and the risk settings reach toModel. Its name, lock and enable
        /// state, contract type, group, smart-route flag, IsDeleted and trading statistics keep
        /// their values.
        /// </summary>
        public static void CopyFrom(this EquityAccountInfoRecordModel toModel, EquityAccountInfoRecordModel fromModel)
        {
            toModel.AccountInfoGeneral.IsOvernightsEnabled = fromModel.AccountInfoGeneral.IsOvernightsEnabled;

            // Each list is copied into a new ObservableCollection, so later edits to one model's
            // lists do not appear in the other. The target's old collection instances are
            // replaced, not cleared, and a null source list makes the constructor throw.
            toModel.RiskInfo.ShortAllowedStocks = new ObservableCollection<string>(fromModel.RiskInfo.ShortAllowedStocks);
            toModel.RiskInfo.ShortRestrictedStocks = new ObservableCollection<string>(fromModel.RiskInfo.ShortRestrictedStocks);
            toModel.RiskInfo.AllowedStocks = new ObservableCollection<string>(fromModel.RiskInfo.AllowedStocks);
            toModel.RiskInfo.RestrictedStocks = new ObservableCollection<string>(fromModel.RiskInfo.RestrictedStocks);
            toModel.RiskInfo.AvailableRoutes = new ObservableCollection<string>(fromModel.RiskInfo.AvailableRoutes);
            toModel.RiskInfo.AutoClose = fromModel.RiskInfo.AutoClose;
            toModel.RiskInfo.BpMultiplier = fromModel.RiskInfo.BpMultiplier;
            toModel.RiskInfo.CancelPendingsOnPositionClose = fromModel.RiskInfo.CancelPendingsOnPositionClose;
            toModel.RiskInfo.EquityAutoClose = fromModel.RiskInfo.EquityAutoClose;
            toModel.RiskInfo.MaxBp = fromModel.RiskInfo.MaxBp;
            toModel.RiskInfo.MaxBpPerStock = fromModel.RiskInfo.MaxBpPerStock;
            toModel.RiskInfo.MaxLossPerDay = fromModel.RiskInfo.MaxLossPerDay;
            toModel.RiskInfo.MaxLossPerMonth = fromModel.RiskInfo.MaxLossPerMonth;
            toModel.RiskInfo.MaxOpenShares = fromModel.RiskInfo.MaxOpenShares;
            toModel.RiskInfo.MaxSharesPerDay = fromModel.RiskInfo.MaxSharesPerDay;
            toModel.RiskInfo.MaxSharesPerMonth = fromModel.RiskInfo.MaxSharesPerMonth;
            toModel.RiskInfo.MaxSharesPerPosition = fromModel.RiskInfo.MaxSharesPerPosition;
            toModel.RiskInfo.MaxSharesPerTicket = fromModel.RiskInfo.MaxSharesPerTicket;
            toModel.RiskInfo.MaxTargetProfit = fromModel.RiskInfo.MaxTargetProfit;
            toModel.RiskInfo.MaxTicketsPerDay = fromModel.RiskInfo.MaxTicketsPerDay;
            toModel.RiskInfo.PostMarketEnabled = fromModel.RiskInfo.PostMarketEnabled;
            toModel.RiskInfo.PreMarketEnabled = fromModel.RiskInfo.PreMarketEnabled;
            toModel.RiskInfo.RiskInfoName = fromModel.RiskInfo.RiskInfoName;
            toModel.RiskInfo.StockPriceRestriction = fromModel.RiskInfo.StockPriceRestriction;
            toModel.RiskInfo.UseBpMultiplier = fromModel.RiskInfo.UseBpMultiplier;
            toModel.RiskInfo.OddLotsAllowed = fromModel.RiskInfo.OddLotsAllowed;
            toModel.RiskInfo.GtcOrdersAllowed = fromModel.RiskInfo.GtcOrdersAllowed;
            // Scalar risk values, RiskInfoName included, are copied one by one, ending here. A
            // risk field not listed in this method keeps its old value in toModel.
            toModel.RiskInfo.ShortListCheckingEnabled = fromModel.RiskInfo.ShortListCheckingEnabled;
        }
    }
}
