/*
 * Converts between the CryptoAccountInfo message and CryptoAccountInfoRecordModel in both
 * directions, and builds outgoing CryptoAccountInfo requests that copy a stored record with one
 * flag inverted. The record-to-message methods read AccountInfoGeneral and RiskInfo without null
 * checks, so both sections must be non-null on the record or the call throws
 * NullReferenceException. CopyFrom overlays a small set of settings from one record onto another
 * in place.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Models.AccountInformation;

namespace DradaLix.Platform.Crypto.Extensions
{
    public static class CryptoAccountInfoRecordExtension
    {
        /// <summary>
        /// Starts from a fresh record and layers the message onto it through the model's Update
        /// overloads. RiskInfo and TradingStatistic sections that are null are skipped, so those
        /// parts of the record keep whatever the new model starts with.
        /// </summary>
        public static CryptoAccountInfoRecordModel ToAccountInfoRecordModel(this CryptoAccountInfo accountInfo)
        {
            var accountInfoRecord = new CryptoAccountInfoRecordModel();
            accountInfoRecord.Update(accountInfo);
            if (accountInfo.RiskInfo != null)
                accountInfoRecord.Update(accountInfo.RiskInfo);
            if (accountInfo.TradingStatistic != null)
                accountInfoRecord.Update(accountInfo.TradingStatistic);
            if (accountInfo.TradingStatistic != null)
                accountInfoRecord.Update(accountInfo.TradingStatistic);
            return accountInfoRecord;
        }

        public static CryptoAccountInfo ToDradaLixAccountInfo(this CryptoAccountInfoRecordModel accountInfo)
        {
            // RiskInfo is converted through ToDradaLixRiskInfo, and its RiskInfoName is also
            // copied to the top-level RiskInfoName field. IsDeleted comes from the record itself
            // rather than from AccountInfoGeneral.
            return new CryptoAccountInfo()
            {
                AccountName = accountInfo.AccountInfoGeneral.Name,
                IsLocked = accountInfo.AccountInfoGeneral.IsLocked,
                IsEnabled = accountInfo.AccountInfoGeneral.IsEnabled,
                ContractType = accountInfo.AccountInfoGeneral.ContractType,
                IsOvernightsEnabled = accountInfo.AccountInfoGeneral.IsOvernightsEnabled,
                UseSmartRoute = accountInfo.AccountInfoGeneral.UseSmartRoute,
                IsDeleted = accountInfo.IsDeleted,
                GroupId = accountInfo.AccountInfoGeneral.GroupId,
                RiskInfo = accountInfo.RiskInfo.ToDradaLixRiskInfo(),
                RiskInfoName = accountInfo.RiskInfo.RiskInfoName,
            };
        }

        public static CryptoAccountInfo GetAccountInfoForLockRequest(this CryptoAccountInfoRecordModel accountInfo)
        {
            // Same copy as ToDradaLixAccountInfo except that IsLocked is inverted. A record that
            // is currently locked (true) yields a request with IsLocked false, so the message
            // carries the toggled state rather than the current one.
            return new CryptoAccountInfo()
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
                RiskInfo = accountInfo.RiskInfo.ToDradaLixRiskInfo(),
            };
        }

        public static CryptoAccountInfo GetAccountInfoForDisableRequest(this CryptoAccountInfoRecordModel accountInfo)
        {
            // Mirrors the lock request but inverts IsEnabled instead; an enabled record produces
            // IsEnabled false, and IsLocked is copied unchanged.
            return new CryptoAccountInfo()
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
                RiskInfo = accountInfo.RiskInfo.ToDradaLixRiskInfo(),
            };
        }

        /// <summary>
        /// Mutates toModel in place. Only the overnights flag and the four risk fields below are
        /// copied, so name, lock, enable, group and every other field of toModel keep their values.
        /// </summary>
        public static void CopyFrom(this CryptoAccountInfoRecordModel toModel, CryptoAccountInfoRecordModel fromModel)
        {
            toModel.AccountInfoGeneral.IsOvernightsEnabled = fromModel.AccountInfoGeneral.IsOvernightsEnabled;

            toModel.RiskInfo.CancelPendingsOnPositionClose = fromModel.RiskInfo.CancelPendingsOnPositionClose;
            toModel.RiskInfo.AutoClose = fromModel.RiskInfo.AutoClose;
            toModel.RiskInfo.MaxBp = fromModel.RiskInfo.MaxBp;
            toModel.RiskInfo.MaxLossPerDay = fromModel.RiskInfo.MaxLossPerDay;
        }
    }
}
