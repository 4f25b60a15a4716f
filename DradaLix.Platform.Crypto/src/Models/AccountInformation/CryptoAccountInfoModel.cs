/*
 * Holds one account's general settings as a reactive model, filled from a CryptoAccountInfo
 * message and copyable by shallow clone. Update overwrites every setting in turn; the record model
 * calls it on new account messages and clones the whole model when copying rows.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Crypto.Models.AccountInformation
{
    /// <summary>
    /// General account settings copied from a CryptoAccountInfo message.
    /// </summary>
    public class CryptoAccountInfoModel : AccountInfoModel, ICloneable
    {
        /// <summary>
        /// The [Reactive] attribute has ReactiveUI.Fody raise change notifications whenever the
        /// rate is set.
        /// </summary>
        [Reactive] public CryptoMarketCommission CommissionRate { get; set; }

        //------------------------------------------------------------------------------
        public object Clone()
        {
            // Shallow copy; the record model relies on this when cloning its AccountInfoGeneral.
            return (CryptoAccountInfoModel)MemberwiseClone();
        }
        #region public void Update(CryptoAccountInfo accountInfoModel)
        //------------------------------------------------------------------------------
        public void Update(CryptoAccountInfo accountInfoModel)
        {
            // Each field is overwritten without checks, so every message fully replaces the
            // previous settings, including default values.
            ContractType = accountInfoModel.ContractType;
            IsEnabled = accountInfoModel.IsEnabled;
            IsLocked = accountInfoModel.IsLocked;
            IsOvernightsEnabled = accountInfoModel.IsOvernightsEnabled;
            // Name takes the message's AccountName field.
            Name = accountInfoModel.AccountName;
            RiskInfoName = accountInfoModel.RiskInfoName;
            UseSmartRoute = accountInfoModel.UseSmartRoute;
            IsDeleted = accountInfoModel.IsDeleted;
            GroupId = accountInfoModel.GroupId;
            CommissionRate = accountInfoModel.CommissionRate;
        }
        #endregion
    }
}
