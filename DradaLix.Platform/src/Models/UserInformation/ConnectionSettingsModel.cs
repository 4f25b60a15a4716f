/*
 * Keeps the addresses of the market, historical, execution and management data servers for the
 * standard, crypto and futures streams, so that each stream and protocol has its own reactive
 * property. Update reads a list of per-channel connection settings. For each stream it looks up
 * the TCP entry to fill a host and port pair, and the HTTP entry to fill a web address. Because
 * the properties use ReactiveUI Fody weaving, each assignment raises a change notification when
 * the value differs, and bound views or subscribers follow the refresh. Clone returns a memberwise
 * copy of the current settings.
 */
namespace DradaLix.Platform.Models.UserInformation
{
    using DradaLix.Framework.Extensions;
    using DradaLix.Framework.Messages;
    using DradaLix.Shared.Enums;
    using ReactiveUI.Fody.Helpers;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Every declared property is a string or an int, so the memberwise copy holds the same values
    /// without sharing any mutable settings object. Fields inherited from ReactiveObject are copied
    /// along with them, as memberwise copying includes base-class fields.
    /// </summary>
    public class ConnectionSettingsModel : ReactiveUI.ReactiveObject, ICloneable
    {
        #region Properties
        /// <summary>
        /// The Host and Port properties below form TCP pairs, one pair per stream. Update sets each
        /// half of a pair in a separate assignment, so a subscriber to one property can fire while
        /// its partner still holds the old value.
        /// </summary>
        [Reactive] public string ExecutionDataServerHost { get; set; }
        [Reactive] public int ExecutionDataServerPort { get; set; }
        [Reactive] public string HistoricalDataServerHost { get; set; }
        [Reactive] public int HistoricalDataServerPort { get; set; }
        [Reactive] public string MarketDataServerHost { get; set; }
        [Reactive] public int MarketDataServerPort { get; set; }
        [Reactive] public string CryptoExecutionDataServerHost { get; set; }
        [Reactive] public int CryptoExecutionDataServerPort { get; set; }
        [Reactive] public string CryptoHistoricalDataServerHost { get; set; }
        [Reactive] public int CryptoHistoricalDataServerPort { get; set; }
        [Reactive] public string CryptoMarketDataServerHost { get; set; }
        [Reactive] public int CryptoMarketDataServerPort { get; set; }
        [Reactive] public string FuturesExecutionDataServerHost { get; set; }
        [Reactive] public int FuturesExecutionDataServerPort { get; set; }
        [Reactive] public string FuturesHistoricalDataServerHost { get; set; }
        [Reactive] public int FuturesHistoricalDataServerPort { get; set; }
        [Reactive] public string FuturesMarketDataServerHost { get; set; }
        [Reactive] public int FuturesMarketDataServerPort { get; set; }
        /// <summary>
        /// The management stream has a single set with no crypto or futures variant, and it is
        /// filled last in Update.
        /// </summary>
        [Reactive] public string ManagementDataServerHost { get; set; }
        [Reactive] public int ManagementDataServerPort { get; set; }
        /// <summary>
        /// The WebHost properties have no port partner. Each one holds the whole connection string
        /// of the stream's HTTP entry, unsplit, so any port or scheme stays embedded in the text.
        /// </summary>
        [Reactive] public string CryptoMarketDataServerWebHost { get; set; }
        [Reactive] public string CryptoExecutionDataServerWebHost { get; set; }
        [Reactive] public string CryptoHistoricalDataServerWebHost { get; set; }
        [Reactive] public string FuturesMarketDataServerWebHost { get; set; }
        [Reactive] public string FuturesExecutionDataServerWebHost { get; set; }
        [Reactive] public string FuturesHistoricalDataServerWebHost { get; set; }
        [Reactive] public string MarketDataServerWebHost { get; set; }
        [Reactive] public string ExecutionDataServerWebHost { get; set; }
        [Reactive] public string HistoricalDataServerWebHost { get; set; }
        [Reactive] public string ManagementDataServerWebHost { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// This is a shallow copy typed as object, so callers must cast the result back to
        /// ConnectionSettingsModel. Editing the copy's properties does not change or notify on the
        /// original.
        /// </summary>
        public object Clone() => MemberwiseClone();

        /// <summary>
        /// The method overwrites all thirty properties from cs, with no early exit. Each stream is
        /// cast to its byte value to act as the channel key, and the same lookup is repeated for
        /// host and port instead of being cached. A property raises a notification only if its new
        /// value differs from the old one.
        /// </summary>
        public void Update(List<ChannelConnectionSettings> cs)
        {
            // The order within a pair varies: here the port is set before the host, while the
            // crypto and futures market pairs set the host first. Subscribers can therefore see
            // either half change first.
            MarketDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.MarketData, ConnectionProtocol.TCP).GetPort();
            MarketDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.MarketData, ConnectionProtocol.TCP).GetHost();
            HistoricalDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.HistoricalData, ConnectionProtocol.TCP).GetPort();
            HistoricalDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.HistoricalData, ConnectionProtocol.TCP).GetHost();
            ExecutionDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.ExecutionData, ConnectionProtocol.TCP).GetPort();
            ExecutionDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.ExecutionData, ConnectionProtocol.TCP).GetHost();

            // The crypto and futures groups use the same TCP pattern under their own stream keys.
            // They differ only in which half of each pair is assigned first.
            CryptoMarketDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.CryptoMarketData, ConnectionProtocol.TCP).GetHost();
            CryptoMarketDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.CryptoMarketData, ConnectionProtocol.TCP).GetPort();
            CryptoHistoricalDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.CryptoHistoricalData, ConnectionProtocol.TCP).GetPort();
            CryptoHistoricalDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.CryptoHistoricalData, ConnectionProtocol.TCP).GetHost();
            CryptoExecutionDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.CryptoExecutionData, ConnectionProtocol.TCP).GetPort();
            CryptoExecutionDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.CryptoExecutionData, ConnectionProtocol.TCP).GetHost();

            FuturesMarketDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.FuturesMarketData, ConnectionProtocol.TCP).GetHost();
            FuturesMarketDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.FuturesMarketData, ConnectionProtocol.TCP).GetPort();
            FuturesHistoricalDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.FuturesHistoricalData, ConnectionProtocol.TCP).GetPort();
            FuturesHistoricalDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.FuturesHistoricalData, ConnectionProtocol.TCP).GetHost();
            FuturesExecutionDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.FuturesExecutionData, ConnectionProtocol.TCP).GetPort();
            FuturesExecutionDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.FuturesExecutionData, ConnectionProtocol.TCP).GetHost();

            ManagementDataServerPort = cs.GetConnectionForChannel((byte)DataStreamType.ManagementData, ConnectionProtocol.TCP).GetPort();
            ManagementDataServerHost = cs.GetConnectionForChannel((byte)DataStreamType.ManagementData, ConnectionProtocol.TCP).GetHost();

            // The HTTP lookups follow, using the same stream keys as the TCP block but the HTTP
            // protocol. Their ConnectionString is stored directly, with no host or port parsing.
            MarketDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.MarketData, ConnectionProtocol.HTTP).ConnectionString;
            ExecutionDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.ExecutionData, ConnectionProtocol.HTTP).ConnectionString;
            HistoricalDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.HistoricalData, ConnectionProtocol.HTTP).ConnectionString;

            CryptoMarketDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.CryptoMarketData, ConnectionProtocol.HTTP).ConnectionString;
            CryptoExecutionDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.CryptoExecutionData, ConnectionProtocol.HTTP).ConnectionString;
            CryptoHistoricalDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.CryptoHistoricalData, ConnectionProtocol.HTTP).ConnectionString;

            FuturesMarketDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.FuturesMarketData, ConnectionProtocol.HTTP).ConnectionString;
            FuturesExecutionDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.FuturesExecutionData, ConnectionProtocol.HTTP).ConnectionString;
            FuturesHistoricalDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.FuturesHistoricalData, ConnectionProtocol.HTTP).ConnectionString;

            // Management is the final assignment. Once the method returns, every property reflects
            // cs.
            ManagementDataServerWebHost = cs.GetConnectionForChannel((byte)DataStreamType.ManagementData, ConnectionProtocol.HTTP).ConnectionString;
        }
        #endregion
    }
}
