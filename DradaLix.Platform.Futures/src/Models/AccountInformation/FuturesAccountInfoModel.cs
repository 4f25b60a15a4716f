/*
 * Holds one futures account's general settings as a reactive model, filled from a
 * FuturesAccountInfo message.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using ReactiveUI.Fody.Helpers;
using System;

namespace DradaLix.Platform.Futures.Models.AccountInformation
{
    public class FuturesAccountInfoModel : AccountInfoModel, ICloneable
    {
        [Reactive] public FuturesMarketCommission CommissionRate { get; set; }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy, so CommissionRate is carried over as it
            // stands, without a clone of its own.
            return (FuturesAccountInfoModel) MemberwiseClone();
        }

        public void Update(FuturesAccountInfo accountInfoModel)
        {
            ContractType = accountInfoModel.ContractType;
            IsEnabled = accountInfoModel.IsEnabled;
            IsLocked = accountInfoModel.IsLocked;
            IsOvernightsEnabled = accountInfoModel.IsOvernightsEnabled;
            // The message's AccountName is stored in the base Name property.
            Name = accountInfoModel.AccountName;
            RiskInfoName = accountInfoModel.RiskInfoName;
            UseSmartRoute = accountInfoModel.UseSmartRoute;
            IsDeleted = accountInfoModel.IsDeleted;
            GroupId = accountInfoModel.GroupId;
            CommissionRate = accountInfoModel.CommissionRate;
        }
    }
}
