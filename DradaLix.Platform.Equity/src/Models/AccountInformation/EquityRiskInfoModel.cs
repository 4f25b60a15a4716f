/*
 * Holds an account's equity risk limits: symbol and route lists, caps on shares, tickets, buying
 * power and losses, and session and order-type flags. Through ReactiveUI's Reactive attribute,
 * each property raises a change notification when set. Update overwrites every field from an
 * EquityRiskInfo message, including several declared on the base model. Clone returns a copy whose
 * lists are separate from the source's.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.AccountInformation;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.ObjectModel;

namespace DradaLix.Platform.Equity.Models.AccountInformation
{
    public class EquityRiskInfoModel : RiskInfoModel<double>, ICloneable
    {
        /// <summary>
        /// Clone and Update replace these lists as whole objects instead of editing them, so the
        /// change shows up as a property notification. Editing an existing collection raises only
        /// that collection's own events.
        /// </summary>
        [Reactive] public ObservableCollection<string> ShortAllowedStocks { get; set; }
        [Reactive] public ObservableCollection<string> ShortRestrictedStocks { get; set; }
        [Reactive] public ObservableCollection<string> AllowedStocks { get; set; }
        [Reactive] public ObservableCollection<string> RestrictedStocks { get; set; }
        [Reactive] public ObservableCollection<string> AvailableRoutes { get; set; }
        [Reactive] public double MaxBpPerStock { get; set; }
        [Reactive] public double MaxLossPerMonth { get; set; }
        [Reactive] public int MaxOpenShares { get; set; }
        [Reactive] public int MaxSharesPerDay { get; set; }
        [Reactive] public int MaxSharesPerPosition { get; set; }
        [Reactive] public int MaxSharesPerTicket { get; set; }
        [Reactive] public double MaxTargetProfit { get; set; }
        [Reactive] public int MaxTicketsPerDay { get; set; }
        [Reactive] public double EquityAutoClose { get; set; }
        [Reactive] public int MaxSharesPerMonth { get; set; }
        [Reactive] public bool PostMarketEnabled { get; set; }
        [Reactive] public bool PreMarketEnabled { get; set; }
        [Reactive] public double StockPriceRestriction { get; set; }
        [Reactive] public bool OddLotsAllowed { get; set; }
        [Reactive] public bool GtcOrdersAllowed { get; set; }
        [Reactive] public bool ShortListCheckingEnabled { get; set; }

        public object Clone()
        {
            // After MemberwiseClone the clone would share its lists with this instance, so each
            // list is rebuilt below. A null source list comes out as an empty collection, so a
            // clone never has null lists.
            var clone = (EquityRiskInfoModel) MemberwiseClone();

            clone.ShortAllowedStocks = new ObservableCollection<string>(ShortAllowedStocks ?? new ObservableCollection<string>());
            clone.ShortRestrictedStocks = new ObservableCollection<string>(ShortRestrictedStocks ?? new ObservableCollection<string>());
            clone.AllowedStocks = new ObservableCollection<string>(AllowedStocks ?? new ObservableCollection<string>());
            clone.RestrictedStocks = new ObservableCollection<string>(RestrictedStocks ?? new ObservableCollection<string>());
            clone.AvailableRoutes = new ObservableCollection<string>(AvailableRoutes ?? new ObservableCollection<string>());

            return clone;
        }

        public void Update(EquityRiskInfo riskInfoModel)
        {
            // Each incoming list is copied into a new ObservableCollection, so later changes to
            // the message's list do not reach the model. A null list becomes an empty one rather
            // than null.
            ShortAllowedStocks = new ObservableCollection<string>(riskInfoModel.ShortAllowedStocks ?? new System.Collections.Generic.List<string>());
            ShortRestrictedStocks = new ObservableCollection<string>(riskInfoModel.ShortRestrictedStocks ?? new System.Collections.Generic.List<string>());
            AllowedStocks = new ObservableCollection<string>(riskInfoModel.AllowedStocks ?? new System.Collections.Generic.List<string>());
            RestrictedStocks = new ObservableCollection<string>(riskInfoModel.RestrictedStocks ?? new System.Collections.Generic.List<string>());
            AvailableRoutes = new ObservableCollection<string>(riskInfoModel.AvailableRoutes ?? new System.Collections.Generic.List<string>());
            // AutoClose, BpMultiplier, MaxBp and the other assignments without a matching property
            // declared here are set on the base model. The message's Autoclose goes to AutoClose,
            // and its EquityAutoclose goes to the equity-specific EquityAutoClose.
            AutoClose = riskInfoModel.Autoclose;
            BpMultiplier = riskInfoModel.BpMultiplier;
            CancelPendingsOnPositionClose = riskInfoModel.CancelPendingsOnPositionClose;
            EquityAutoClose = riskInfoModel.EquityAutoclose;
            // The account record's recalculation reads MaxBp and BpMultiplier, dividing by
            // BpMultiplier for CurrentEquity and AvblBalance.
            MaxBp = riskInfoModel.MaxBp;
            MaxBpPerStock = riskInfoModel.MaxBpPerStock;
            MaxLossPerDay = riskInfoModel.MaxLossPerDay;
            MaxLossPerMonth = riskInfoModel.MaxLossPerMonth;
            MaxOpenShares = riskInfoModel.MaxOpenShares;
            MaxSharesPerDay = riskInfoModel.MaxSharesPerDay;
            MaxSharesPerMonth = riskInfoModel.MaxSharesPerMonth;
            MaxSharesPerPosition = riskInfoModel.MaxSharesPerPosition;
            MaxSharesPerTicket = riskInfoModel.MaxSharesPerTicket;
            MaxTargetProfit = riskInfoModel.MaxTargetProfit;
            MaxTicketsPerDay = riskInfoModel.MaxTicketsPerDay;
            PostMarketEnabled = riskInfoModel.PostMarketEnabled;
            PreMarketEnabled = riskInfoModel.PreMarketEnabled;
            RiskInfoName = riskInfoModel.RiskInfoName;
            StockPriceRestriction = riskInfoModel.StockPriceRestriction;
            UseBpMultiplier = riskInfoModel.UseBpMultiplier;

            OddLotsAllowed = riskInfoModel.OddLotsAllowed;
            GtcOrdersAllowed = riskInfoModel.GtcOrdersAllowed;
            ShortListCheckingEnabled = riskInfoModel.ShortListCheckingEnabled;
        }
    }
}
