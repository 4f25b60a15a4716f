/*
 * Converts risk settings between the account-information model and the framework message type, in
 * both directions and field by field. Each collection is copied into a new List or
 * ObservableCollection, so the result never shares a list instance with its source, and later
 * edits on one side do not appear on the other. The two methods mirror each other, so a field
 * added to either type must be added to both methods to survive a round trip.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Models.AccountInformation;


namespace DradaLix.Platform.Equity.Extensions
{
    public static class RiskInfoRecordExtension
    {
        /// <summary>
        /// The List constructors throw ArgumentNullException if any of the five stock or route
        /// collections on the model is null. Note the casing difference: the model's AutoClose and
        /// EquityAutoClose fill the message's Autoclose and EquityAutoclose.
        /// </summary>
        public static EquityRiskInfo ToDradaLixRiskInfo(this EquityRiskInfoModel riskInfoModel)
        {
            // All scalar limits, such as MaxBp, MaxLossPerDay or MaxTicketsPerDay, are copied as
            // they are with no range check, so a zero or negative value in the model reaches the
            // message unchanged.
            return new EquityRiskInfo
            {
                ShortAllowedStocks = new List<string>(riskInfoModel.ShortAllowedStocks),
                ShortRestrictedStocks = new List<string>(riskInfoModel.ShortRestrictedStocks),
                AllowedStocks = new List<string>(riskInfoModel.AllowedStocks),
                RestrictedStocks = new List<string>(riskInfoModel.RestrictedStocks),
                AvailableRoutes = new List<string>(riskInfoModel.AvailableRoutes),
                Autoclose = riskInfoModel.AutoClose,
                BpMultiplier = riskInfoModel.BpMultiplier,
                CancelPendingsOnPositionClose = riskInfoModel.CancelPendingsOnPositionClose,
                EquityAutoclose = riskInfoModel.EquityAutoClose,
                MaxBp = riskInfoModel.MaxBp,
                MaxBpPerStock = riskInfoModel.MaxBpPerStock,
                MaxLossPerDay = riskInfoModel.MaxLossPerDay,
                MaxLossPerMonth = riskInfoModel.MaxLossPerMonth,
                MaxOpenShares = riskInfoModel.MaxOpenShares,
                MaxSharesPerDay = riskInfoModel.MaxSharesPerDay,
                MaxSharesPerMonth = riskInfoModel.MaxSharesPerMonth,
                MaxSharesPerPosition = riskInfoModel.MaxSharesPerPosition,
                MaxSharesPerTicket = riskInfoModel.MaxSharesPerTicket,
                MaxTargetProfit = riskInfoModel.MaxTargetProfit,
                MaxTicketsPerDay = riskInfoModel.MaxTicketsPerDay,
                PostMarketEnabled = riskInfoModel.PostMarketEnabled,
                PreMarketEnabled = riskInfoModel.PreMarketEnabled,
                RiskInfoName = riskInfoModel.RiskInfoName,
                StockPriceRestriction = riskInfoModel.StockPriceRestriction,
                UseBpMultiplier = riskInfoModel.UseBpMultiplier,
                OddLotsAllowed = riskInfoModel.OddLotsAllowed,
                GtcOrdersAllowed = riskInfoModel.GtcOrdersAllowed,
                ShortListCheckingEnabled = riskInfoModel.ShortListCheckingEnabled
            };

        }


        /// <summary>
        /// Inverse of ToDradaLixRiskInfo. The collections become ObservableCollection instances,
        /// which raise change notifications when edited, and a null list on the message throws
        /// ArgumentNullException here too.
        /// </summary>
        public static EquityRiskInfoModel ToRiskInfoModel(this EquityRiskInfo riskInfo)
        {
            // Every property set here has a counterpart in ToDradaLixRiskInfo, so a field missing
            // from one method is silently dropped on a round trip.
            return new EquityRiskInfoModel
            {
                ShortAllowedStocks = new ObservableCollection<string>(riskInfo.ShortAllowedStocks),
                ShortRestrictedStocks = new ObservableCollection<string>(riskInfo.ShortRestrictedStocks),
                AllowedStocks = new ObservableCollection<string>(riskInfo.AllowedStocks),
                RestrictedStocks = new ObservableCollection<string>(riskInfo.RestrictedStocks),
                AvailableRoutes = new ObservableCollection<string>(riskInfo.AvailableRoutes),
                AutoClose = riskInfo.Autoclose,
                BpMultiplier = riskInfo.BpMultiplier,
                CancelPendingsOnPositionClose = riskInfo.CancelPendingsOnPositionClose,
                EquityAutoClose = riskInfo.EquityAutoclose,
                MaxBp = riskInfo.MaxBp,
                MaxBpPerStock = riskInfo.MaxBpPerStock,
                MaxLossPerDay = riskInfo.MaxLossPerDay,
                MaxLossPerMonth = riskInfo.MaxLossPerMonth,
                MaxOpenShares = riskInfo.MaxOpenShares,
                MaxSharesPerDay = riskInfo.MaxSharesPerDay,
                MaxSharesPerMonth = riskInfo.MaxSharesPerMonth,
                MaxSharesPerPosition = riskInfo.MaxSharesPerPosition,
                MaxSharesPerTicket = riskInfo.MaxSharesPerTicket,
                MaxTargetProfit = riskInfo.MaxTargetProfit,
                MaxTicketsPerDay = riskInfo.MaxTicketsPerDay,
                PostMarketEnabled = riskInfo.PostMarketEnabled,
                PreMarketEnabled = riskInfo.PreMarketEnabled,
                RiskInfoName = riskInfo.RiskInfoName,
                StockPriceRestriction = riskInfo.StockPriceRestriction,
                UseBpMultiplier = riskInfo.UseBpMultiplier,
                OddLotsAllowed = riskInfo.OddLotsAllowed,
                GtcOrdersAllowed = riskInfo.GtcOrdersAllowed,
                ShortListCheckingEnabled = riskInfo.ShortListCheckingEnabled
            };

        }
    }
}
