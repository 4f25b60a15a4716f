/*
 * Converts between the futures account message FuturesAccountInfo and the record model
 * FuturesAccountInfoRecordModel, and builds outgoing account messages from a record model. Reading
 * a message fills the model through its Update overloads: the general part goes in first, then the
 * risk and trading-statistic parts, each only when present. The reverse conversions take general
 * settings from AccountInfoGeneral and risk settings from RiskInfo. The lock and disable variants
 * each differ from the plain conversion in exactly one inverted flag. CopyFrom moves a chosen
 * subset of settings from one existing model into another.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Futures.Models.AccountInformation;

namespace DradaLix.Platform.Futures.Extensions
{
  public static class FuturesAccountInfoRecordExtension
  {
    public static FuturesAccountInfoRecordModel
      ToAccountInfoRecordModel(this FuturesAccountInfo accountInfo)
    {
      // The general fields are applied first. The risk and statistic sections may be null on the
      // message, so each is applied only when present; otherwise those parts of the model keep the
      // values the constructor gave them.
      var model = new FuturesAccountInfoRecordModel();
      model.Update(accountInfo);

      if (accountInfo.RiskInfo is null == false)
        model.Update(accountInfo.RiskInfo);

      if (accountInfo.TradingStatistic is null == false)
        model.Update(accountInfo.TradingStatistic);

      if (accountInfo.TradingStatistic is null == false)
        model.Update(accountInfo.TradingStatistic);

      return model;
    }

    public static FuturesAccountInfo
      ToDradaLixAccountInfo(this FuturesAccountInfoRecordModel accountInfo)
    {
      // Reads AccountInfoGeneral and RiskInfo without null checks, so both must be set on the
      // model before calling. RiskInfoName is copied straight from RiskInfo, while the risk
      // settings themselves go through ToDradaLixRiskInfo.
      return new FuturesAccountInfo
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
                 RiskInfoName = accountInfo.RiskInfo.RiskInfoName
               };
    }

    /// <summary>
    /// Same request as ToDradaLixAccountInfo except IsLocked is inverted, so sending it toggles the
    /// lock. Locked true becomes false.
    /// </summary>
    public static FuturesAccountInfo
      GetAccountInfoForLockRequest(this FuturesAccountInfoRecordModel accountInfo)
    {
      return new FuturesAccountInfo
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
    /// Mirrors the lock request but inverts IsEnabled instead, so sending it flips the enabled
    /// state: an enabled account yields IsEnabled false and a disabled one yields true. IsLocked
    /// and every other field are copied unchanged.
    /// </summary>
    public static FuturesAccountInfo
           GetAccountInfoForDisableRequest(this FuturesAccountInfoRecordModel accountInfo)
    {
      return new FuturesAccountInfo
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
    /// Copies only the overnight flag and four risk settings (CancelPendingsOnPositionClose,
    /// AutoClose, MaxBp, MaxLossPerDay) from fromModel into toModel. Name, lock, enable, group and
    /// every other field of toModel stay as they were. Both models must already have
    /// AccountInfoGeneral and RiskInfo set.
    /// </summary>
    public static void CopyFrom(
      this FuturesAccountInfoRecordModel toModel, FuturesAccountInfoRecordModel fromModel)
    {
      toModel.AccountInfoGeneral.IsOvernightsEnabled
        = fromModel.AccountInfoGeneral.IsOvernightsEnabled;

      toModel.RiskInfo.CancelPendingsOnPositionClose
        = fromModel.RiskInfo.CancelPendingsOnPositionClose;

      toModel.RiskInfo.AutoClose = fromModel.RiskInfo.AutoClose;
      toModel.RiskInfo.MaxBp = fromModel.RiskInfo.MaxBp;
      toModel.RiskInfo.MaxLossPerDay = fromModel.RiskInfo.MaxLossPerDay;
    }
  }
}
