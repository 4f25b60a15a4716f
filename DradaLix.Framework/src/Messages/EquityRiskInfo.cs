/*
 * Carries the risk limits of one equity account as a packet: buying power and loss caps as
 * doubles, share and ticket counts as ints, feature switches as bools, and symbol and route lists.
 * The class only holds these values; nothing here checks or enforces them, and every value starts
 * at its type default.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The risk limits of an equity account.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class EquityRiskInfo : ClientData
    {
        #region Properties

        public string RiskInfoName { get; set; }

        public double MaxBp { get; set; }

        public double MaxBpPerStock { get; set; }

        public double MaxLossPerDay { get; set; }

        public double MaxLossPerMonth { get; set; }

        public int MaxOpenShares { get; set; }

        public int MaxSharesPerDay { get; set; }

        public int MaxSharesPerMonth { get; set; }

        public int MaxSharesPerPosition { get; set; }

        public int MaxSharesPerTicket { get; set; }

        public int MaxTicketsPerDay { get; set; }

        public double MaxTargetProfit { get; set; }

        public double Autoclose { get; set; }

        public double EquityAutoclose { get; set; }

        /// <summary>
        /// BpMultiplier and UseBpMultiplier are separate values; nothing in this class ties one to
        /// the other.
        /// </summary>
        public double BpMultiplier { get; set; }

        public bool UseBpMultiplier { get; set; }

        public bool CancelPendingsOnPositionClose { get; set; }

        public bool GtcOrdersAllowed { get; set; }

        public bool OddLotsAllowed { get; set; }

        public bool PreMarketEnabled { get; set; }

        public bool PostMarketEnabled { get; set; }

        public bool ShortListCheckingEnabled { get; set; }

        public double StockPriceRestriction { get; set; }

        /// <summary>
        /// These lists start null until assigned, so readers must allow for a missing list as well
        /// as an empty one.
        /// </summary>
        public List<string> AllowedStocks { get; set; }

        public List<string> RestrictedStocks { get; set; }

        public List<string> ShortAllowedStocks { get; set; }

        public List<string> ShortRestrictedStocks { get; set; }

        public List<string> AvailableRoutes { get; set; }

        #endregion
    }
}
