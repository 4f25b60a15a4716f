/*
 * Holds an account's general settings as a copy refreshed from an EquityAccountInfo message.
 * Update overwrites the fields in place, and Clone gives callers a separate instance.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using System;

namespace DradaLix.Platform.Equity.Models.AccountInformation
{
    public class EquityAccountInfoModel : AccountInfoModel, ICloneable
    {
        public object Clone()
        {
            // MemberwiseClone copies only field values, so any reference-type member of the copy
            // points at the same object as the original.
            return (EquityAccountInfoModel) MemberwiseClone();
        }

        public void Update(EquityAccountInfo accountInfoModel)
        {
            ContractType = accountInfoModel.ContractType;
            IsEnabled = accountInfoModel.IsEnabled;
            IsLocked = accountInfoModel.IsLocked;
            IsOvernightsEnabled = accountInfoModel.IsOvernightsEnabled;
            Name = accountInfoModel.AccountName;
            RiskInfoName = accountInfoModel.RiskInfoName;
            UseSmartRoute = accountInfoModel.UseSmartRoute;
            IsDeleted = accountInfoModel.IsDeleted;
            GroupId = accountInfoModel.GroupId;
        }
    }
}
