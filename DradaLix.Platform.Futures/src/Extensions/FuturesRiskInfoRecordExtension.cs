/*
 * Converts risk settings in both directions between FuturesRiskInfoModel and the FuturesRiskInfo
 * message. The two types name their fields differently, for example AutoClose against
 * FuturesAutoclose and MaxBp against FuturesMaxBp, so each mapping pairs them by hand. A field
 * added to either type must be mapped in both methods to survive a round trip.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Futures.Models.AccountInformation;

namespace DradaLix.Platform.Futures.Extensions
{
    public static class FuturesRiskInfoRecordExtension
    {
        /// <summary>
        /// The routes are copied into a new List, so later edits to the model's collection do not
        /// reach the message.
        /// </summary>
        public static FuturesRiskInfo ToDradaLixRiskInfo(this FuturesRiskInfoModel riskInfoModel)
        {
            // A null riskInfoModel throws NullReferenceException on its first property read,
            // because extension methods accept a null receiver. A null AvailableRoutes makes the
            // List constructor throw ArgumentNullException.
            return new FuturesRiskInfo
            {
                AvailableRoutes = new List<string>(riskInfoModel.AvailableRoutes),
                CancelPendingsOnPositionClose = riskInfoModel.CancelPendingsOnPositionClose,
                FuturesAutoclose = riskInfoModel.AutoClose,
                FuturesMaxBp = riskInfoModel.MaxBp,
                FuturesMaxLossPerDay = riskInfoModel.MaxLossPerDay,
                RiskInfoName = riskInfoModel.RiskInfoName,
                FuturesBpMultiplier = riskInfoModel.BpMultiplier,
                UseFuturesBpMultiplier = riskInfoModel.UseBpMultiplier
            };
        }

        /// <summary>
        /// The reverse mapping carries BpMultiplier and UseBpMultiplier, so a round trip keeps them.
        /// </summary>
        public static FuturesRiskInfoModel ToRiskInfoModel(this FuturesRiskInfo riskInfo)
        {
            // The routes become a fresh ObservableCollection copy, so edits to the model raise
            // change notifications without touching riskInfo's list. A null AvailableRoutes throws
            // ArgumentNullException here as well.
            return new FuturesRiskInfoModel
            {
                CancelPendingsOnPositionClose = riskInfo.CancelPendingsOnPositionClose,
                AutoClose = riskInfo.FuturesAutoclose,
                AvailableRoutes = new ObservableCollection<string>(riskInfo.AvailableRoutes),
                MaxBp = riskInfo.FuturesMaxBp,
                MaxLossPerDay = riskInfo.FuturesMaxLossPerDay,
                RiskInfoName = riskInfo.RiskInfoName,
                BpMultiplier = riskInfo.FuturesBpMultiplier,
                UseBpMultiplier = riskInfo.UseFuturesBpMultiplier
            };
        }
    }
}
