/*
 * Holds an account's crypto risk settings on the shared RiskInfoModel properties and can copy
 * itself. Update maps each crypto-specific field of a CryptoRiskInfo message onto the generic
 * property and builds a new routes collection each time. Clone also gives the copy its own routes
 * collection, so clones and updates never share a collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Crypto.Models.AccountInformation
{
    public class CryptoRiskInfoModel : RiskInfoModel<decimal>, ICloneable
    {
        /// <summary>
        /// Gets or sets the available execution routes
        /// </summary>
        [Reactive]
        public ObservableCollection<string> AvailableRoutes { get; set; }

        //------------------------------------------------------------------------------
        public object Clone()
        {
            var riskInfo = (CryptoRiskInfoModel)MemberwiseClone();
            // A null AvailableRoutes becomes an empty collection in the clone. The new collection
            // keeps edits to the clone's routes away from the original.
            riskInfo.AvailableRoutes = new ObservableCollection<string>(AvailableRoutes ?? new ObservableCollection<string>());
            return riskInfo;
        }

        #region public void Update(CryptoRiskInfo riskInfo)
        //------------------------------------------------------------------------------
        public void Update(CryptoRiskInfo riskInfo)
        {
            // A new collection is assigned instead of changing the old one, so holders of the
            // previous collection keep the old routes. With the Reactive attribute, the assignment
            // raises a change notification. A null route list from the message gives an empty
            // collection.
            AvailableRoutes = new ObservableCollection<string>(riskInfo.AvailableRoutes ?? new List<string>());
            CancelPendingsOnPositionClose = riskInfo.CancelPendingsOnPositionClose;
            AutoClose = riskInfo.CryptoAutoclose;
            MaxBp = riskInfo.CryptoMaxBp;
            MaxLossPerDay = riskInfo.CryptoMaxLossPerDay;
            RiskInfoName = riskInfo.RiskInfoName;
            UseBpMultiplier = riskInfo.UseCryptoBpMultiplier;
            BpMultiplier = riskInfo.CryptoBpMultiplier;
        }
        #endregion
    }
}
