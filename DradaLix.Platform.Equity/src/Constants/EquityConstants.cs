/*
 * Holds fixed equity defaults and the choice lists the UI offers: borrow captions, default symbol,
 * route and share size, time-and-sale limits, the destination routes, and order type and
 * time-in-force names built from their enums when the class first loads.
 */
using DradaLix.Shared;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DradaLix.Platform.Equity.Constants
{
    public static class EquityConstants
    {
        public const string HardToBorrowCaption = "-";
        public const string EasyToBorrowCaption = "S";
        public const string DefaultSymbol = "SPY";
        public const string DefaultRoute = "EDGX";
        public const int DefaultShares = 100;
        public const int TimeAndSaleRecordsLimit = 300;
        public const int TimeAndSaleGridUpdateTick = 400;
        /// <summary>
        /// The default route EDGX is one of these entries. The list is a plain List, so any code
        /// that adds or removes entries changes it for every caller.
        /// </summary>
        public static List<string> Routes { get; } =
            new List<string>
            {
                "AMEX",
                "ARCA",
                "BATS",
                "EDGX",
                "EDGA",
                "NSDQ",
                "NYSE",
                "NQBX",
                "BATY",
                "PHLX",
            };

        /// <summary>
        /// Used to provide order types in the UI.  
        /// </summary>
        public static List<string> OrderTypes = ((EquityOrderType[])Enum.GetValues(typeof(EquityOrderType)))
            .Where(orderType => orderType != EquityOrderType.Midpoint
                && orderType != EquityOrderType.MidpointPeg)
            .Select(t => t.ToString()).ToList();

        /// <summary>
        /// Used to provide Tiffs in the UI
        /// </summary>
        public static List<string> TiFs = Enum.GetValues(typeof(EquityTimeInForce)).Cast<EquityTimeInForce>().Select(t => t.ToString()).ToList();
    }
}
