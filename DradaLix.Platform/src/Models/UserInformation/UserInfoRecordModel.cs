/*
 * Aggregates one user's account record: role and contract types, enabled flags, and four nested
 * models for connection settings, symbol limits, window access and data access. The constructor
 * creates every nested model so Update can push the matching parts of a UserInfo message into them
 * in place. Scalar fields are assigned directly. Clone copies the record and then replaces each
 * nested model with a clone of its own.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Shared;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;
using System;
using Newtonsoft.Json;

namespace DradaLix.Platform.Models.UserInformation
{
    public class UserInfoRecordModel : ReactiveObject, ICloneable
    {
        [Reactive] public AdminType AdminType { get; set; }

        [Reactive] public ManagerType ManagerType { get; set; }

        [Reactive] public bool UserEnabled { get; set; }

        [Reactive] public bool IsDeleted { get; set; }

        [Reactive] public ContractType ContractType { get; set; }

        [Reactive] public string UserName { get; set; }

        [Reactive] public ConnectionSettingsModel ConnectionSettings { get; set; }

        [Reactive] public SymbolLimitationModel SymbolLimitation { get; set; }

        [Reactive] public WindowAccessModel WindowAccess { get; set; }

        [Reactive] public DataAccessModel DataAccess { get; set; }

        [Reactive] public bool DesktopAccessEnabled { get; set; }

        [Reactive] public bool MobileAccessEnabled { get; set; }

        [Reactive] public bool WebAccessEnabled { get; set; }

        public UserInfoRecordModel()
        {
            ConnectionSettings = new ConnectionSettingsModel();
            DataAccess = new DataAccessModel();
            SymbolLimitation = new SymbolLimitationModel();
            WindowAccess = new WindowAccessModel();
        }

        public object Clone()
        {
            var obj = MemberwiseClone() as UserInfoRecordModel;

            // MemberwiseClone leaves the copy pointing at the original's nested models, so each
            // one is replaced with the result of CloneAndCast on it; without this, edits made
            // through the copy would reach the original's nested models.
            obj.ConnectionSettings = obj.ConnectionSettings.CloneAndCast<ConnectionSettingsModel>();
            obj.DataAccess = obj.DataAccess.CloneAndCast<DataAccessModel>();
            obj.SymbolLimitation = obj.SymbolLimitation.CloneAndCast<SymbolLimitationModel>();
            obj.UserName = UserName;
            obj.WindowAccess = obj.WindowAccess.CloneAndCast<WindowAccessModel>();
            return obj;
        }

        /// <summary>
        /// Update leaves UserName and IsDeleted unchanged.
        /// </summary>
        public void Update(UserInfo userInfo)
        {
            AdminType = userInfo.AdminType;

            ManagerType = userInfo.ManagerType;

            UserEnabled = userInfo.UserEnabled;

            ContractType = userInfo.ContractType;

            // Nested models are updated in place rather than replaced, so anything bound to these
            // instances sees the new values; each nested property must be non-null here, which the
            // constructor ensures unless a caller later assigns null.
            ConnectionSettings.Update(userInfo.ConnectionSettings);
            DataAccess.Update(userInfo.DataAccess);
            SymbolLimitation.Update(userInfo.DataLimitation);
            WindowAccess.Update(userInfo.WindowAccess);

            DesktopAccessEnabled = userInfo.DesktopAccessEnabled;
            MobileAccessEnabled = userInfo.MobileAccessEnabled;
            WebAccessEnabled = userInfo.WebAccessEnabled;
        }
    }
}
