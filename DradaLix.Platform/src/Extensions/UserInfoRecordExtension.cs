/*
 * Converts a user's account settings between two shapes and copies one record into another.
 * UserInfo keeps its settings as lists of entries: channel connections found by a channel number
 * and a protocol, and data access flags, symbol limits and window permissions found by string
 * keys. UserInfoRecordModel holds the same settings as named properties grouped under
 * ConnectionSettings, DataAccess, SymbolLimitation and WindowAccess. ToUserInfoRecordModel reads
 * the lists into properties, ToDradaLixUserInfo writes the properties back out as new lists, and
 * CopyFrom moves property values from one record into another that already exists. The channel
 * numbers and string keys used in both conversions must match, or a setting written by one side is
 * not found by the other.
 */
using System.Collections.Generic;
using DradaLix.Framework.Extensions;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Models.UserInformation;
using DradaLix.Shared.Enums;

namespace DradaLix.Platform.Extensions
{
    /// <summary>
    /// Holds only static extension methods and no fields, so calls share no state and can be made
    /// in any order.
    /// </summary>
    public static class UserInfoRecordExtension
    {
        /// <summary>
        /// Builds a record from a UserInfo by looking up each setting in the source's lists. TCP
        /// endpoints come from GetConnectionForChannel with a channel number and
        /// ConnectionProtocol.TCP, and GetHost and GetPort then split that entry into two
        /// properties. Web endpoints use the same channel number with ConnectionProtocol.WebApi and
        /// keep the entry's whole ConnectionString. On/off permissions are read with
        /// IsAccessEnabled and numeric limits with GetValue, each given a string key. The source's
        /// lists are only read here.
        /// </summary>
        public static UserInfoRecordModel ToUserInfoRecordModel(this UserInfo model)
        {
            // Channel numbers pair with property groups: 2, 3 and 4 fill the MarketData,
            // ExecutionData and HistoricalData fields, 6, 7 and 8 the Crypto ones, 21, 22 and 23
            // the Futures ones, and 9 the ManagementData fields. ToDradaLixUserInfo writes with
            // the same pairs. Each TCP channel is looked up twice, once for the host and once for
            // the port. In the window block, Level1WindowLimit reads the key "OrderEntryWindow"
            // and FundamentalDataWindowLimit reads "Level1Window", the same pairs the reverse
            // method writes, so those keys must not be swapped to follow the property names.
            var userInfoRecordModel = new UserInfoRecordModel
            {
                UserName = model.UserName,
                AdminType = model.AdminType,
                ManagerType = model.ManagerType,
                UserEnabled = model.UserEnabled,
                IsDeleted = model.IsDeleted,
                ContractType = model.ContractType,
                DesktopAccessEnabled = model.DesktopAccessEnabled,
                MobileAccessEnabled = model.MobileAccessEnabled,
                WebAccessEnabled = model.WebAccessEnabled,
                ConnectionSettings = new ConnectionSettingsModel
                {
                    MarketDataServerPort = model.ConnectionSettings.GetConnectionForChannel(2, ConnectionProtocol.TCP).GetPort(),
                    MarketDataServerHost = model.ConnectionSettings.GetConnectionForChannel(2, ConnectionProtocol.TCP).GetHost(),
                    HistoricalDataServerPort = model.ConnectionSettings.GetConnectionForChannel(4, ConnectionProtocol.TCP).GetPort(),
                    HistoricalDataServerHost = model.ConnectionSettings.GetConnectionForChannel(4, ConnectionProtocol.TCP).GetHost(),
                    ExecutionDataServerPort = model.ConnectionSettings.GetConnectionForChannel(3, ConnectionProtocol.TCP).GetPort(),
                    ExecutionDataServerHost = model.ConnectionSettings.GetConnectionForChannel(3, ConnectionProtocol.TCP).GetHost(),

                    CryptoMarketDataServerHost = model.ConnectionSettings.GetConnectionForChannel(6, ConnectionProtocol.TCP).GetHost(),
                    CryptoMarketDataServerPort = model.ConnectionSettings.GetConnectionForChannel(6, ConnectionProtocol.TCP).GetPort(),
                    CryptoHistoricalDataServerPort = model.ConnectionSettings.GetConnectionForChannel(7, ConnectionProtocol.TCP).GetPort(),
                    CryptoHistoricalDataServerHost = model.ConnectionSettings.GetConnectionForChannel(7, ConnectionProtocol.TCP).GetHost(),
                    CryptoExecutionDataServerPort = model.ConnectionSettings.GetConnectionForChannel(8, ConnectionProtocol.TCP).GetPort(),
                    CryptoExecutionDataServerHost = model.ConnectionSettings.GetConnectionForChannel(8, ConnectionProtocol.TCP).GetHost(),

                    FuturesMarketDataServerHost = model.ConnectionSettings.GetConnectionForChannel(21, ConnectionProtocol.TCP).GetHost(),
                    FuturesMarketDataServerPort = model.ConnectionSettings.GetConnectionForChannel(21, ConnectionProtocol.TCP).GetPort(),
                    FuturesHistoricalDataServerPort = model.ConnectionSettings.GetConnectionForChannel(22, ConnectionProtocol.TCP).GetPort(),
                    FuturesHistoricalDataServerHost = model.ConnectionSettings.GetConnectionForChannel(22, ConnectionProtocol.TCP).GetHost(),
                    FuturesExecutionDataServerPort = model.ConnectionSettings.GetConnectionForChannel(23, ConnectionProtocol.TCP).GetPort(),
                    FuturesExecutionDataServerHost = model.ConnectionSettings.GetConnectionForChannel(23, ConnectionProtocol.TCP).GetHost(),

                    ManagementDataServerPort = model.ConnectionSettings.GetConnectionForChannel(9, ConnectionProtocol.TCP).GetPort(),
                    ManagementDataServerHost = model.ConnectionSettings.GetConnectionForChannel(9, ConnectionProtocol.TCP).GetHost(),

                    MarketDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(2, ConnectionProtocol.WebApi).ConnectionString,
                    ExecutionDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(3, ConnectionProtocol.WebApi).ConnectionString,
                    HistoricalDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(4, ConnectionProtocol.WebApi).ConnectionString,

                    CryptoMarketDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(6, ConnectionProtocol.WebApi).ConnectionString,
                    CryptoExecutionDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(8, ConnectionProtocol.WebApi).ConnectionString,
                    CryptoHistoricalDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(7, ConnectionProtocol.WebApi).ConnectionString,

                    FuturesMarketDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(21, ConnectionProtocol.WebApi).ConnectionString,
                    FuturesExecutionDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(23, ConnectionProtocol.WebApi).ConnectionString,
                    FuturesHistoricalDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(22, ConnectionProtocol.WebApi).ConnectionString,

                    ManagementDataServerWebHost = model.ConnectionSettings.GetConnectionForChannel(9, ConnectionProtocol.WebApi).ConnectionString
                },
                DataAccess = new DataAccessModel
                {
                    ExecutionDataAccessEnabled = model.DataAccess.IsAccessEnabled("ExecutionData"), 
                    HistoricalDataAccessEnabled = model.DataAccess.IsAccessEnabled("HistoricalData"),
                    NyseImbalanceDataAccessEnabled = model.DataAccess.IsAccessEnabled("NyseImbalanceData"),
                    MarketDataAccessEnabled = model.DataAccess.IsAccessEnabled("MarketData"),
                    CryptoMarketDataAccessEnabled = model.DataAccess.IsAccessEnabled("CryptoMarketData"),
                    CryptoExecutionDataAccessEnabled = model.DataAccess.IsAccessEnabled("CryptoExecutionData"),
                    CryptoHistoricalDataAccessEnabled = model.DataAccess.IsAccessEnabled("CryptoHistoricalData"),
                    ManagementDataAccessEnabled = model.DataAccess.IsAccessEnabled("ManagementData"), 
                    EquityWindowsAccessEnabled = model.DataAccess.IsAccessEnabled("EquityMarket"),
                    CryptoWindowsAccessEnabled = model.DataAccess.IsAccessEnabled("CryptoMarket"),
                    FuturesExecutionDataAccessEnabled = model.DataAccess.IsAccessEnabled("FuturesExecutionData"),
                    FuturesWindowsAccessEnabled = model.DataAccess.IsAccessEnabled("FuturesMarket"),
                    FuturesMarketDataAccessEnabled = model.DataAccess.IsAccessEnabled("FuturesMarketData"),
                    FuturesHistoricalDataAccessEnabled = model.DataAccess.IsAccessEnabled("FuturesHistoricalData")

                },

                SymbolLimitation = new SymbolLimitationModel
                {
                    Level1SymbolLimit = model.DataLimitation.GetValue("Level1SymbolLimit"),
                    Level2SymbolLimit = model.DataLimitation.GetValue("Level2SymbolLimit")
                },

                WindowAccess = new WindowAccessModel
                {
                    BoardViewWindowLimit = model.WindowAccess.GetValue("BoardViewWindow"),
                    FundamentalDataWindowLimit = model.WindowAccess.GetValue("Level1Window"),
                    TnsSimpleWindowLimit = model.WindowAccess.GetValue("TnsSimpleWindow"),
                    Level2NybWindowLimit = model.WindowAccess.GetValue("Level2NyWindow"),
                    TnsPlusWindowLimit = model.WindowAccess.GetValue("TnsPlusWindow"),
                    Level1WindowLimit = model.WindowAccess.GetValue("OrderEntryWindow"),
                    ChartWindowLimit = model.WindowAccess.GetValue("ChartWindow"),
                    TnsTraditionalWindowLimit = model.WindowAccess.GetValue("TnsTraditionalWindow"),
                    Level2WindowLimit = model.WindowAccess.GetValue("Level2Window"),
                    NyseImbalanceWindowLimit = model.WindowAccess.GetValue("NyseImbalanceWindow"),
                    TradingWindowsAccessEnabled = model.WindowAccess.IsAccessEnabled("TradingWindows"),
                    PluginAccessEnabled = model.WindowAccess.IsAccessEnabled("PluginAccess"),

                    CryptoOrderBookWindowLimit = model.WindowAccess.GetValue("CryptoOrderBookWindow"),
                    CryptoTnsWindowLimit = model.WindowAccess.GetValue("CryptoTnsWindow"),
                    CryptoChartWindowLimit = model.WindowAccess.GetValue("CryptoChartWindow"),
                    CryptoOrderEntryWindowLimit = model.WindowAccess.GetValue("CryptoOrderEntryWindow"),
                    CryptoOrderEntryPlusWindowLimit = model.WindowAccess.GetValue("CryptoOrderEntryWindow"),
                    CryptoTradingWindowsAccessEnabled = model.WindowAccess.IsAccessEnabled("CryptoTradingWindows"),

                    FuturesOrderBookWindowLimit = model.WindowAccess.GetValue("FuturesOrderBookWindow"),
                    FuturesTnsWindowLimit = model.WindowAccess.GetValue("FuturesTnsWindow"),
                    FuturesChartWindowLimit = model.WindowAccess.GetValue("FuturesChartWindow"),
                    FuturesOrderEntryWindowLimit = model.WindowAccess.GetValue("FuturesOrderEntryWindow"),
                    FuturesOrderEntryPlusWindowLimit = model.WindowAccess.GetValue("FuturesOrderEntryWindow"),
                    FuturesTradingWindowsAccessEnabled = model.WindowAccess.IsAccessEnabled("FuturesTradingWindows")
                }
            };

            // The returned record owns new ConnectionSettings, DataAccess, SymbolLimitation and
            // WindowAccess objects, so changing it leaves the UserInfo it came from untouched, and
            // CopyFrom can later write into those sub-objects.
            return userInfoRecordModel;
        }

        /// <summary>
        /// Builds a new UserInfo from a record, the reverse of ToUserInfoRecordModel. Every list is
        /// created here, and every setting is added as an entry whatever its value, so the result
        /// holds a full set of entries. TCP host and port pairs are joined into one string, web
        /// endpoints are copied as given, access flags become DataAccess entries, symbol limits
        /// become DataLimitation entries, and window limits and window flags become WindowAccess
        /// entries. The record is only read.
        /// </summary>
        public static UserInfo ToDradaLixUserInfo(this UserInfoRecordModel model)
        {
            // The connection list gets twenty entries: ten channels (2, 4, 3, 6, 7, 8, 21, 22, 23
            // and 9), each once with TCP and once with WebApi. A channel number therefore appears
            // twice, and ToUserInfoRecordModel tells the two apart by passing the protocol along
            // with the channel. The DataAccess list gets fourteen entries and DataLimitation two,
            // under the same keys that ToUserInfoRecordModel passes to IsAccessEnabled and
            // GetValue.
            var dradalixUserInfo = new UserInfo
            {
                UserName = model.UserName,
                AdminType = model.AdminType,
                ManagerType = model.ManagerType,
                UserEnabled = model.UserEnabled,
                IsDeleted = model.IsDeleted,
                ContractType = model.ContractType,
                DesktopAccessEnabled = model.DesktopAccessEnabled,
                MobileAccessEnabled = model.MobileAccessEnabled,
                WebAccessEnabled = model.WebAccessEnabled,
                ConnectionSettings = new List<ChannelConnectionSettings>
                {
                    new ChannelConnectionSettings
                    {
                        // The TCP connection string is built by string interpolation with a colon
                        // between host and port: host "hostA" and port 7000 give "hostA:7000". A
                        // null host becomes an empty piece, giving ":7000". GetHost and GetPort in
                        // ToUserInfoRecordModel read these strings back, so this format and those
                        // readers have to stay in step.
                        Channel = 2,
                        ConnectionString =
                            $"{model.ConnectionSettings.MarketDataServerHost}:{model.ConnectionSettings.MarketDataServerPort}",
                        Protocol = ConnectionProtocol.TCP
                    },
                    new ChannelConnectionSettings
                    {
                        Channel = 4,
                        ConnectionString =
                            $"{model.ConnectionSettings.HistoricalDataServerHost}:{model.ConnectionSettings.HistoricalDataServerPort}",
                        Protocol = ConnectionProtocol.TCP
                    },
                    new ChannelConnectionSettings
                    {
                        Channel = 3,
                        ConnectionString =
                            $"{model.ConnectionSettings.ExecutionDataServerHost}:{model.ConnectionSettings.ExecutionDataServerPort}",
                        Protocol = ConnectionProtocol.TCP
                    },
                     new ChannelConnectionSettings
                     {
                            Channel = 6,
                            ConnectionString =
                                $"{model.ConnectionSettings.CryptoMarketDataServerHost}:{model.ConnectionSettings.CryptoMarketDataServerPort}",
                            Protocol = ConnectionProtocol.TCP
                     },
                      new ChannelConnectionSettings
                      {
                            Channel = 7,
                            ConnectionString =
                                $"{model.ConnectionSettings.CryptoHistoricalDataServerHost}:{model.ConnectionSettings.CryptoHistoricalDataServerPort}",
                            Protocol = ConnectionProtocol.TCP
                      },
                       new ChannelConnectionSettings
                       {
                           Channel = 8,
                           ConnectionString =
                               $"{model.ConnectionSettings.CryptoExecutionDataServerHost}:{model.ConnectionSettings.CryptoExecutionDataServerPort}",
                           Protocol = ConnectionProtocol.TCP
                       },
                       new ChannelConnectionSettings
                       {

                           Channel = 21,
                           ConnectionString =
                               $"{model.ConnectionSettings.FuturesMarketDataServerHost}:{model.ConnectionSettings.FuturesMarketDataServerPort}",
                           Protocol = ConnectionProtocol.TCP
                       },
                      new ChannelConnectionSettings
                      {
                           Channel = 22,
                           ConnectionString =
                               $"{model.ConnectionSettings.FuturesHistoricalDataServerHost}:{model.ConnectionSettings.FuturesHistoricalDataServerPort}",
                           Protocol = ConnectionProtocol.TCP
                      },
                       new ChannelConnectionSettings
                       {
                           Channel = 23,
                           ConnectionString =
                               $"{model.ConnectionSettings.FuturesExecutionDataServerHost}:{model.ConnectionSettings.FuturesExecutionDataServerPort}",
                           Protocol = ConnectionProtocol.TCP
                       },
                       new ChannelConnectionSettings
                        {
                            Channel = 9,
                            ConnectionString =
                                $"{model.ConnectionSettings.ManagementDataServerHost}:{model.ConnectionSettings.ManagementDataServerPort}",
                            Protocol = ConnectionProtocol.TCP
                        },
                    new ChannelConnectionSettings
                    {
                        Channel = 2,
                        ConnectionString = model.ConnectionSettings.MarketDataServerWebHost,
                        Protocol = ConnectionProtocol.WebApi
                    },
                    new ChannelConnectionSettings
                    {
                        Channel = 4,
                        ConnectionString = model.ConnectionSettings.HistoricalDataServerWebHost,
                        Protocol = ConnectionProtocol.WebApi
                    },
                    new ChannelConnectionSettings
                    {
                        Channel = 3,
                        ConnectionString = model.ConnectionSettings.ExecutionDataServerWebHost,
                        Protocol = ConnectionProtocol.WebApi
                    },
                      new ChannelConnectionSettings
                {
                        Channel = 6,
                        ConnectionString = model.ConnectionSettings.CryptoMarketDataServerWebHost,
                        Protocol = ConnectionProtocol.WebApi
                },
                      new ChannelConnectionSettings
                      {
                          Channel = 7,
                          ConnectionString = model.ConnectionSettings.CryptoHistoricalDataServerWebHost,
                          Protocol = ConnectionProtocol.WebApi
                      },
                      new ChannelConnectionSettings
                      {
                          Channel = 8,
                          ConnectionString = model.ConnectionSettings.CryptoExecutionDataServerWebHost,
                          Protocol = ConnectionProtocol.WebApi
                      },
                      new ChannelConnectionSettings
                      {
                          Channel = 21,
                          ConnectionString = model.ConnectionSettings.FuturesMarketDataServerWebHost,
                          Protocol = ConnectionProtocol.WebApi
                      },
                      new ChannelConnectionSettings
                      {
                          Channel = 22,
                          ConnectionString = model.ConnectionSettings.FuturesHistoricalDataServerWebHost,
                          Protocol = ConnectionProtocol.WebApi
                      },
                      new ChannelConnectionSettings
                      {
                          Channel = 23,
                          ConnectionString = model.ConnectionSettings.FuturesExecutionDataServerWebHost,
                          Protocol = ConnectionProtocol.WebApi
                      },
                      new ChannelConnectionSettings
                        {
                            Channel = 9,
                            ConnectionString = model.ConnectionSettings.ManagementDataServerWebHost,
                            Protocol = ConnectionProtocol.WebApi
                        },
                },

                DataAccess = new List<DataAccess>
                {
                    new DataAccess {AccessName = "ExecutionData", Enabled = model.DataAccess.ExecutionDataAccessEnabled},
                    new DataAccess {AccessName = "NyseImbalanceData", Enabled = model.DataAccess.NyseImbalanceDataAccessEnabled},
                    new DataAccess {AccessName = "MarketData", Enabled = model.DataAccess.MarketDataAccessEnabled},
                    new DataAccess {AccessName = "HistoricalData", Enabled = model.DataAccess.HistoricalDataAccessEnabled},
                    new DataAccess {AccessName = "CryptoExecutionData", Enabled = model.DataAccess.CryptoExecutionDataAccessEnabled},
                    new DataAccess {AccessName = "CryptoHistoricalData", Enabled = model.DataAccess.CryptoHistoricalDataAccessEnabled},
                    new DataAccess {AccessName = "CryptoMarketData", Enabled = model.DataAccess.CryptoMarketDataAccessEnabled},
                    new DataAccess {AccessName = "FuturesExecutionData", Enabled = model.DataAccess.FuturesExecutionDataAccessEnabled},
                    new DataAccess {AccessName = "FuturesHistoricalData", Enabled = model.DataAccess.FuturesHistoricalDataAccessEnabled},
                    new DataAccess {AccessName = "FuturesMarketData", Enabled = model.DataAccess.FuturesMarketDataAccessEnabled},
                    new DataAccess {AccessName = "ManagementData", Enabled = model.DataAccess.ManagementDataAccessEnabled},
                    new DataAccess {AccessName = "EquityMarket", Enabled = model.DataAccess.EquityWindowsAccessEnabled},
                    new DataAccess {AccessName = "CryptoMarket", Enabled = model.DataAccess.CryptoWindowsAccessEnabled},
                    new DataAccess {AccessName = "FuturesMarket", Enabled = model.DataAccess.FuturesWindowsAccessEnabled}
                },

                DataLimitation = new List<DataLimitation>
                {
                    new DataLimitation {LimitationName = "Level1SymbolLimit", LimitationValue = model.SymbolLimitation.Level1SymbolLimit},
                    new DataLimitation {LimitationName = "Level2SymbolLimit", LimitationValue = model.SymbolLimitation.Level2SymbolLimit}
                },

                WindowAccess = new List<WindowAccess>
                {
                    new WindowAccess
                    {
                        // Window limits are written as-is into Access. The four flag entries,
                        // TradingWindows, PluginAccess, CryptoTradingWindows and
                        // FuturesTradingWindows, compare their property with true, so anything
                        // other than true is written as 0. "OrderEntryWindow" takes
                        // Level1WindowLimit and "Level1Window" takes FundamentalDataWindowLimit,
                        // matching the keys read in ToUserInfoRecordModel.
                        Name = "TnsSimpleWindow",
                        Access = model.WindowAccess.TnsSimpleWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "TradingWindows",
                        Access = 
                            model.WindowAccess.TradingWindowsAccessEnabled == true 
                            ? (byte)1 
                            : (byte)0                        
                    },

                    new WindowAccess
                    {
                        Name ="OrderEntryWindow",
                        Access = model.WindowAccess.Level1WindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "ChartWindow",
                        Access = model.WindowAccess.ChartWindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="Level2Window",
                        Access =  model.WindowAccess.Level2WindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="TnsTraditionalWindow",
                        Access = model.WindowAccess.TnsTraditionalWindowLimit
                    },

                    new WindowAccess
                    {
                         Name ="Level2NyWindow",
                         Access = model.WindowAccess.Level2NybWindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="TnsPlusWindow",
                        Access = model.WindowAccess.TnsPlusWindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="BoardViewWindow",
                        Access = model.WindowAccess.BoardViewWindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="Level1Window",
                        Access = model.WindowAccess.FundamentalDataWindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="NyseImbalanceWindow",
                        Access = model.WindowAccess.NyseImbalanceWindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="PluginAccess",
                        Access = model.WindowAccess.PluginAccessEnabled == true ? (byte)1: (byte)0
                    },

                    new WindowAccess
                    {
                        Name ="CryptoOrderBookWindow",
                        Access = model.WindowAccess.CryptoOrderBookWindowLimit
                    },

                    new WindowAccess
                    {
                        Name ="CryptoTnsWindow",
                        Access =  model.WindowAccess.CryptoTnsWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "CryptoChartWindow",
                        Access = model.WindowAccess.CryptoChartWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "CryptoOrderEntryWindow",
                        Access = model.WindowAccess.CryptoOrderEntryWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "CryptoOrderEntryWindow",
                        Access = model.WindowAccess.CryptoOrderEntryPlusWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "CryptoTradingWindows",
                        Access =
                            model.WindowAccess.CryptoTradingWindowsAccessEnabled == true
                            ? (byte)1
                            : (byte)0
                    },

                    new WindowAccess
                    {
                        Name = "FuturesOrderBookWindow",
                        Access = model.WindowAccess.FuturesOrderBookWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "FuturesTnsWindow",
                        Access =  model.WindowAccess.FuturesTnsWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "FuturesChartWindow",
                        Access = model.WindowAccess.FuturesChartWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "FuturesOrderEntryWindow",
                        Access = model.WindowAccess.FuturesOrderEntryWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "FuturesOrderEntryWindow",
                        Access = model.WindowAccess.FuturesOrderEntryPlusWindowLimit
                    },

                    new WindowAccess
                    {
                        Name = "FuturesTradingWindows",
                        Access =
                            model.WindowAccess.FuturesTradingWindowsAccessEnabled == true
                            ? (byte)1
                            : (byte)0
                    }
                }


            };
            // The result holds only lists and entries made in this call.
            return dradalixUserInfo;
        }

        /// <summary>
        /// Copies every setting from fromModel into toModel in place, one field at a time. It
        /// assigns into toModel's existing ConnectionSettings, DataAccess, SymbolLimitation and
        /// WindowAccess objects rather than replacing them, so those sub-objects must already exist
        /// on toModel, and any code holding a reference to them sees the new values. fromModel is
        /// only read, and no sub-object of fromModel ends up shared with toModel. Copying a record
        /// onto itself leaves it unchanged. A property added to the models needs a line here as
        /// well as in both conversions, or this copy keeps toModel's old value for it.
        /// </summary>
        public static void CopyFrom(this UserInfoRecordModel toModel, UserInfoRecordModel fromModel)
        {
            // The top-level identity and access fields are plain values with no link to the
            // sub-object copies below, so the order of these lines does not affect the result.
            toModel.UserName = fromModel.UserName;
            toModel.AdminType = fromModel.AdminType;
            toModel.ManagerType = fromModel.ManagerType;
            toModel.UserEnabled = fromModel.UserEnabled;
            toModel.IsDeleted = fromModel.IsDeleted;
            toModel.ContractType = fromModel.ContractType;
            toModel.DesktopAccessEnabled = fromModel.DesktopAccessEnabled;
            toModel.MobileAccessEnabled = fromModel.MobileAccessEnabled;
            toModel.WebAccessEnabled = fromModel.WebAccessEnabled;
            // Equity endpoints are copied as separate host and port properties. They are joined
            // into one "host:port" string only when ToDradaLixUserInfo builds the TCP entries.
            toModel.ConnectionSettings.MarketDataServerPort = fromModel.ConnectionSettings.MarketDataServerPort;
            toModel.ConnectionSettings.MarketDataServerHost = fromModel.ConnectionSettings.MarketDataServerHost;
            toModel.ConnectionSettings.HistoricalDataServerPort = fromModel.ConnectionSettings.HistoricalDataServerPort;
            toModel.ConnectionSettings.HistoricalDataServerHost = fromModel.ConnectionSettings.HistoricalDataServerHost;
            toModel.ConnectionSettings.ExecutionDataServerPort = fromModel.ConnectionSettings.ExecutionDataServerPort;
            toModel.ConnectionSettings.ExecutionDataServerHost = fromModel.ConnectionSettings.ExecutionDataServerHost;

            // Crypto endpoints are copied the same way, a host and a port for each of the three
            // servers that ToUserInfoRecordModel reads from channels 6, 7 and 8.
            toModel.ConnectionSettings.CryptoMarketDataServerHost = fromModel.ConnectionSettings.CryptoMarketDataServerHost;
            toModel.ConnectionSettings.CryptoMarketDataServerPort = fromModel.ConnectionSettings.CryptoMarketDataServerPort;
            toModel.ConnectionSettings.CryptoHistoricalDataServerPort = fromModel.ConnectionSettings.CryptoHistoricalDataServerPort;
            toModel.ConnectionSettings.CryptoHistoricalDataServerHost = fromModel.ConnectionSettings.CryptoHistoricalDataServerHost;
            toModel.ConnectionSettings.CryptoExecutionDataServerPort = fromModel.ConnectionSettings.CryptoExecutionDataServerPort;
            toModel.ConnectionSettings.CryptoExecutionDataServerHost = fromModel.ConnectionSettings.CryptoExecutionDataServerHost;

            // Futures endpoints, a host and a port for each of the servers tied to channels 21, 22
            // and 23 in both conversions.
            toModel.ConnectionSettings.FuturesMarketDataServerHost = fromModel.ConnectionSettings.FuturesMarketDataServerHost;
            toModel.ConnectionSettings.FuturesMarketDataServerPort = fromModel.ConnectionSettings.FuturesMarketDataServerPort;
            toModel.ConnectionSettings.FuturesHistoricalDataServerPort = fromModel.ConnectionSettings.FuturesHistoricalDataServerPort;
            toModel.ConnectionSettings.FuturesHistoricalDataServerHost = fromModel.ConnectionSettings.FuturesHistoricalDataServerHost;
            toModel.ConnectionSettings.FuturesExecutionDataServerPort = fromModel.ConnectionSettings.FuturesExecutionDataServerPort;
            toModel.ConnectionSettings.FuturesExecutionDataServerHost = fromModel.ConnectionSettings.FuturesExecutionDataServerHost;

            toModel.ConnectionSettings.FuturesMarketDataServerHost = fromModel.ConnectionSettings.FuturesMarketDataServerHost;
            toModel.ConnectionSettings.FuturesMarketDataServerPort = fromModel.ConnectionSettings.FuturesMarketDataServerPort;
            toModel.ConnectionSettings.FuturesHistoricalDataServerPort = fromModel.ConnectionSettings.FuturesHistoricalDataServerPort;
            toModel.ConnectionSettings.FuturesHistoricalDataServerHost = fromModel.ConnectionSettings.FuturesHistoricalDataServerHost;
            toModel.ConnectionSettings.FuturesExecutionDataServerPort = fromModel.ConnectionSettings.FuturesExecutionDataServerPort;
            toModel.ConnectionSettings.FuturesExecutionDataServerHost = fromModel.ConnectionSettings.FuturesExecutionDataServerHost;

            toModel.ConnectionSettings.FuturesMarketDataServerHost = fromModel.ConnectionSettings.FuturesMarketDataServerHost;
            toModel.ConnectionSettings.FuturesMarketDataServerPort = fromModel.ConnectionSettings.FuturesMarketDataServerPort;
            toModel.ConnectionSettings.FuturesHistoricalDataServerPort = fromModel.ConnectionSettings.FuturesHistoricalDataServerPort;
            toModel.ConnectionSettings.FuturesHistoricalDataServerHost = fromModel.ConnectionSettings.FuturesHistoricalDataServerHost;
            toModel.ConnectionSettings.FuturesExecutionDataServerPort = fromModel.ConnectionSettings.FuturesExecutionDataServerPort;
            toModel.ConnectionSettings.FuturesExecutionDataServerHost = fromModel.ConnectionSettings.FuturesExecutionDataServerHost;

            // Management server endpoint, tied to channel 9 in both conversions.
            toModel.ConnectionSettings.ManagementDataServerPort = fromModel.ConnectionSettings.ManagementDataServerPort;
            toModel.ConnectionSettings.ManagementDataServerHost = fromModel.ConnectionSettings.ManagementDataServerHost;

            // Web endpoints are whole connection strings with no host and port split, matching how
            // ToUserInfoRecordModel takes ConnectionString from the WebApi entries unchanged.
            toModel.ConnectionSettings.MarketDataServerWebHost = fromModel.ConnectionSettings.MarketDataServerWebHost;
            toModel.ConnectionSettings.ExecutionDataServerWebHost = fromModel.ConnectionSettings.ExecutionDataServerWebHost;
            toModel.ConnectionSettings.HistoricalDataServerWebHost = fromModel.ConnectionSettings.HistoricalDataServerWebHost;

            // Crypto web endpoints, tied to the WebApi entries for channels 6, 8 and 7 in the same
            // order as these three lines.
            toModel.ConnectionSettings.CryptoMarketDataServerWebHost = fromModel.ConnectionSettings.CryptoMarketDataServerWebHost;
            toModel.ConnectionSettings.CryptoExecutionDataServerWebHost = fromModel.ConnectionSettings.CryptoExecutionDataServerWebHost;
            toModel.ConnectionSettings.CryptoHistoricalDataServerWebHost = fromModel.ConnectionSettings.CryptoHistoricalDataServerWebHost;

            // Futures web endpoints, tied to the WebApi entries for channels 21, 23 and 22.
            toModel.ConnectionSettings.FuturesMarketDataServerWebHost = fromModel.ConnectionSettings.FuturesMarketDataServerWebHost;
            toModel.ConnectionSettings.FuturesExecutionDataServerWebHost = fromModel.ConnectionSettings.FuturesExecutionDataServerWebHost;
            toModel.ConnectionSettings.FuturesHistoricalDataServerWebHost = fromModel.ConnectionSettings.FuturesHistoricalDataServerWebHost;

            toModel.ConnectionSettings.ManagementDataServerWebHost = fromModel.ConnectionSettings.ManagementDataServerWebHost;


            // Data access flags. EquityWindowsAccessEnabled, CryptoWindowsAccessEnabled and
            // FuturesWindowsAccessEnabled belong to DataAccess even though their names mention
            // windows, and in UserInfo they are stored under the keys "EquityMarket",
            // "CryptoMarket" and "FuturesMarket" in the DataAccess list, not in WindowAccess.
            toModel.DataAccess.ExecutionDataAccessEnabled = fromModel.DataAccess.ExecutionDataAccessEnabled;
            toModel.DataAccess.NyseImbalanceDataAccessEnabled = fromModel.DataAccess.NyseImbalanceDataAccessEnabled;
            toModel.DataAccess.MarketDataAccessEnabled = fromModel.DataAccess.MarketDataAccessEnabled;
            toModel.DataAccess.HistoricalDataAccessEnabled = fromModel.DataAccess.HistoricalDataAccessEnabled;
            toModel.DataAccess.CryptoMarketDataAccessEnabled = fromModel.DataAccess.CryptoMarketDataAccessEnabled;
            toModel.DataAccess.CryptoHistoricalDataAccessEnabled = fromModel.DataAccess.CryptoHistoricalDataAccessEnabled;
            toModel.DataAccess.CryptoExecutionDataAccessEnabled = fromModel.DataAccess.CryptoExecutionDataAccessEnabled;
            toModel.DataAccess.ManagementDataAccessEnabled = fromModel.DataAccess.ManagementDataAccessEnabled;
            toModel.DataAccess.EquityWindowsAccessEnabled = fromModel.DataAccess.EquityWindowsAccessEnabled;
            toModel.DataAccess.CryptoWindowsAccessEnabled = fromModel.DataAccess.CryptoWindowsAccessEnabled;
            toModel.DataAccess.FuturesWindowsAccessEnabled = fromModel.DataAccess.FuturesWindowsAccessEnabled;
            toModel.DataAccess.FuturesMarketDataAccessEnabled = fromModel.DataAccess.FuturesMarketDataAccessEnabled;
            toModel.DataAccess.FuturesHistoricalDataAccessEnabled = fromModel.DataAccess.FuturesHistoricalDataAccessEnabled;
            toModel.DataAccess.FuturesExecutionDataAccessEnabled = fromModel.DataAccess.FuturesExecutionDataAccessEnabled;

            // SymbolLimitation has only these two values. In UserInfo they sit in the
            // DataLimitation list under the keys "Level1SymbolLimit" and "Level2SymbolLimit".
            toModel.SymbolLimitation.Level1SymbolLimit = fromModel.SymbolLimitation.Level1SymbolLimit;
            toModel.SymbolLimitation.Level2SymbolLimit = fromModel.SymbolLimitation.Level2SymbolLimit;

            // Equity window limits and the two on/off permissions (TradingWindows and
            // PluginAccess). These are copied as values here. The conversion to a 1 or 0 byte
            // happens only in ToDradaLixUserInfo.
            toModel.WindowAccess.TnsSimpleWindowLimit = fromModel.WindowAccess.TnsSimpleWindowLimit;
            toModel.WindowAccess.TradingWindowsAccessEnabled = fromModel.WindowAccess.TradingWindowsAccessEnabled;
            // Level1WindowLimit is the value written under "OrderEntryWindow" in UserInfo, not
            // under "Level1Window".
            toModel.WindowAccess.Level1WindowLimit = fromModel.WindowAccess.Level1WindowLimit;
            toModel.WindowAccess.ChartWindowLimit = fromModel.WindowAccess.ChartWindowLimit;
            toModel.WindowAccess.Level2WindowLimit = fromModel.WindowAccess.Level2WindowLimit;
            toModel.WindowAccess.TnsTraditionalWindowLimit = fromModel.WindowAccess.TnsTraditionalWindowLimit;
            toModel.WindowAccess.Level2NybWindowLimit = fromModel.WindowAccess.Level2NybWindowLimit;
            toModel.WindowAccess.TnsPlusWindowLimit = fromModel.WindowAccess.TnsPlusWindowLimit;
            toModel.WindowAccess.PluginAccessEnabled = fromModel.WindowAccess.PluginAccessEnabled;
            // FundamentalDataWindowLimit is the value stored under "Level1Window" in UserInfo.
            toModel.WindowAccess.FundamentalDataWindowLimit = fromModel.WindowAccess.FundamentalDataWindowLimit;
            toModel.WindowAccess.NyseImbalanceWindowLimit = fromModel.WindowAccess.NyseImbalanceWindowLimit;
            toModel.WindowAccess.BoardViewWindowLimit = fromModel.WindowAccess.BoardViewWindowLimit;

            // Crypto window limits and the CryptoTradingWindows flag. In UserInfo they share the
            // one WindowAccess list with the equity windows and are told apart only by the
            // "Crypto" prefix on their key names.
            toModel.WindowAccess.CryptoOrderBookWindowLimit = fromModel.WindowAccess.CryptoOrderBookWindowLimit;
            toModel.WindowAccess.CryptoTnsWindowLimit = fromModel.WindowAccess.CryptoTnsWindowLimit;
            toModel.WindowAccess.CryptoChartWindowLimit = fromModel.WindowAccess.CryptoChartWindowLimit;
            toModel.WindowAccess.CryptoOrderEntryWindowLimit = fromModel.WindowAccess.CryptoOrderEntryWindowLimit;
            toModel.WindowAccess.CryptoOrderEntryPlusWindowLimit = fromModel.WindowAccess.CryptoOrderEntryPlusWindowLimit;
            toModel.WindowAccess.CryptoTradingWindowsAccessEnabled = fromModel.WindowAccess.CryptoTradingWindowsAccessEnabled;

            // Futures window limits and the FuturesTradingWindows flag, told apart in UserInfo by
            // the "Futures" prefix. After the last line, toModel matches fromModel on every
            // property that the two conversions read or write.
            toModel.WindowAccess.FuturesOrderBookWindowLimit = fromModel.WindowAccess.FuturesOrderBookWindowLimit;
            toModel.WindowAccess.FuturesTnsWindowLimit = fromModel.WindowAccess.FuturesTnsWindowLimit;
            toModel.WindowAccess.FuturesChartWindowLimit = fromModel.WindowAccess.FuturesChartWindowLimit;
            toModel.WindowAccess.FuturesOrderEntryWindowLimit = fromModel.WindowAccess.FuturesOrderEntryWindowLimit;
            toModel.WindowAccess.FuturesOrderEntryPlusWindowLimit = fromModel.WindowAccess.FuturesOrderEntryPlusWindowLimit;
            toModel.WindowAccess.FuturesTradingWindowsAccessEnabled = fromModel.WindowAccess.FuturesTradingWindowsAccessEnabled;
        }
    }
}
