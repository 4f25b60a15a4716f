/*
 * Holds a user's data and window access flags as observable properties and refreshes them from a
 * list of DataAccess entries. Update looks up one string key per flag in that list through the
 * IsAccessEnabled extension and assigns the result. Each assignment goes through a setter that
 * ReactiveUI.Fody generates for the [Reactive] attribute, so views bound to a flag are notified
 * when it changes. Clone returns a separate copy that callers cast back to this type.
 */
using DradaLix.Framework.Extensions;
using DradaLix.Framework.Messages;
using System;
using System.Collections.Generic;
using ReactiveUI.Fody.Helpers;
using ReactiveUI;

namespace DradaLix.Platform.Models.UserInformation
{
    public class DataAccessModel : ReactiveObject, ICloneable
    {
        [Reactive] public bool ExecutionDataAccessEnabled { get; set; }

        [Reactive] public bool HistoricalDataAccessEnabled { get; set; }

        [Reactive] public bool MarketDataAccessEnabled { get; set; }

        [Reactive] public bool NyseImbalanceDataAccessEnabled { get; set; }

        [Reactive] public bool CryptoMarketDataAccessEnabled { get; set; }

        [Reactive] public bool CryptoExecutionDataAccessEnabled { get; set; }

        [Reactive] public bool CryptoHistoricalDataAccessEnabled { get; set; }

        [Reactive] public bool ManagementDataAccessEnabled { get; set; }

        [Reactive] public bool EquityWindowsAccessEnabled { get; set; }

        [Reactive] public bool CryptoWindowsAccessEnabled { get; set; }

        [Reactive] public bool FuturesExecutionDataAccessEnabled { get; set; }

        [Reactive] public bool FuturesHistoricalDataAccessEnabled { get; set; }

        [Reactive] public bool FuturesMarketDataAccessEnabled { get; set; }

        [Reactive] public bool FuturesWindowsAccessEnabled { get; set; }

        /// <summary>
        /// MemberwiseClone copies every flag, and all the flags are bools, so no flag value is
        /// shared with the original; the result is returned as object.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone() as DataAccessModel;
        }

        /// <summary>
        /// Assigns all fourteen flags, each from the value IsAccessEnabled returns for its key, so
        /// no flag keeps a value from an earlier call.
        /// </summary>
        public void Update(List<DataAccess> dac)
        {
            ExecutionDataAccessEnabled = dac.IsAccessEnabled("ExecutionData");

            HistoricalDataAccessEnabled = dac.IsAccessEnabled("HistoricalData");

            NyseImbalanceDataAccessEnabled = dac.IsAccessEnabled("NyseImbalanceData");

            MarketDataAccessEnabled = dac.IsAccessEnabled("MarketData");

            CryptoMarketDataAccessEnabled = dac.IsAccessEnabled("CryptoMarketData");

            CryptoExecutionDataAccessEnabled = dac.IsAccessEnabled("CryptoExecutionData");

            CryptoHistoricalDataAccessEnabled = dac.IsAccessEnabled("CryptoHistoricalData");

            ManagementDataAccessEnabled = dac.IsAccessEnabled("ManagementData");

            // The three window flags read keys ending in Market, such as EquityMarket here, while
            // the data flags read keys ending in Data.
            EquityWindowsAccessEnabled = dac.IsAccessEnabled("EquityMarket");

            CryptoWindowsAccessEnabled = dac.IsAccessEnabled("CryptoMarket");

            FuturesExecutionDataAccessEnabled = dac.IsAccessEnabled("FuturesExecutionData");

            FuturesWindowsAccessEnabled = dac.IsAccessEnabled("FuturesMarket");

            FuturesMarketDataAccessEnabled = dac.IsAccessEnabled("FuturesMarketData");

            FuturesHistoricalDataAccessEnabled = dac.IsAccessEnabled("FuturesHistoricalData");
        }
    }
}
