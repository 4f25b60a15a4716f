// Stand-in for the trading server: the three markets it serves (equity, crypto, futures), each
// with its channels, data accesses and the framework message classes it speaks.

using System;
using System.Linq;
using DradaLix.Framework;
using DradaLix.Framework.Extensions;
using DradaLix.Framework.Messages;
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace TradingServer
{
    /// <summary>
    /// One market: the channel and access names of its execution, market data and historical
    /// clients, and its twin of each execution and account message.
    /// </summary>
    internal sealed class Market
    {
        #region Identity and channels

        public string Name { get; private set; }

        public byte ExecutionChannel { get; private set; }

        public byte MarketChannel { get; private set; }

        public byte HistoricalChannel { get; private set; }

        /// <summary>The DataAccess name of the market group (EquityMarket, CryptoMarket, FuturesMarket).</summary>
        public string Group { get; private set; }

        public string ExecutionAccess { get; private set; }

        public string MarketAccess { get; private set; }

        public string HistoricalAccess { get; private set; }

        /// <summary>ManagerRequest.InfoType of the all-account-names and all-links requests.</summary>
        public byte NamesInfoType { get; private set; }

        public byte LinksInfoType { get; private set; }

        #endregion

        #region Names of enum members that differ per market

        public string ShortSide { get; private set; }

        /// <summary>Open update reason of the quote-based (bid/ask) figures.</summary>
        public string QuoteReason { get; private set; }

        /// <summary>Open update reason of the print-based (last price) figures.</summary>
        public string PrintReason { get; private set; }

        #endregion

        #region Execution messages

        public Type NewOrder { get; private set; }
        public Type CancelOrder { get; private set; }
        public Type Sending { get; private set; }
        public Type Pending { get; private set; }
        public Type Reject { get; private set; }
        public Type Trade { get; private set; }
        public Type Position { get; private set; }
        public Type PositionOpenUpdate { get; private set; }
        public Type AccountOpenUpdate { get; private set; }
        public Type Cancelling { get; private set; }
        public Type Canceled { get; private set; }
        public Type CancelReject { get; private set; }
        public Type ConnectionStatus { get; private set; }
        public Type HistoryRequest { get; private set; }
        public Type HistoryResponse { get; private set; }
        public Type StatusRequest { get; private set; }
        public Type StatusResponse { get; private set; }
        public Type RoutesRequest { get; private set; }
        public Type RoutesResponse { get; private set; }

        /// <summary>The order status info of an order from its latest message and its sending.</summary>
        public Func<BaseMessage, BaseMessage, BaseMessage> StatusInfo { get; private set; }

        #endregion

        #region Account messages

        public Type AccountInfo { get; private set; }
        public Type TradingStatistic { get; private set; }
        public Type RiskInfo { get; private set; }
        public Type Commission { get; private set; }
        public Type LinkedRequest { get; private set; }
        public Type LinkedResponse { get; private set; }
        public Type InfoRequest { get; private set; }
        public Type InfoResponse { get; private set; }
        public Type GroupRequest { get; private set; }
        public Type GroupResponse { get; private set; }
        public Type InfoUpdateRequest { get; private set; }
        public Type CreationRequest { get; private set; }
        public Type ReloadRequest { get; private set; }
        public Type NamesResponse { get; private set; }
        public Type LinkInfo { get; private set; }
        public Type LinkUpdateRequest { get; private set; }
        public Type LinksResponse { get; private set; }

        /// <summary>An account info update carrying the statistics only.</summary>
        public Func<BaseMessage, BaseMessage> StatisticUpdate { get; private set; }

        /// <summary>An account info update carrying the account's info, statistics and risk info.</summary>
        public Func<BaseMessage, BaseMessage> FullUpdate { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The message classes every market names after itself in the same pattern; the
        /// initializer sets the rest, whose names differ per market.
        /// </summary>
        private Market(string name)
        {
            Name = name;
            NewOrder = Message("New{0}Order");
            CancelOrder = Message("Cancel{0}Order");
            Sending = Message("{0}Sending");
            Pending = Message("{0}Pending");
            Reject = Message("{0}Reject");
            Trade = Message("{0}Trade");
            Position = Message("{0}Position");
            PositionOpenUpdate = Message("{0}PositionOpenUpdate");
            Cancelling = Message("{0}Cancelling");
            Canceled = Message("{0}Canceled");
            CancelReject = Message("{0}CancelReject");
            HistoryRequest = Message("{0}ExecutionHistoryRequest");
            HistoryResponse = Message("{0}ExecutionHistoryResponse");
            StatusRequest = Message("{0}OrderStatusRequest");
            StatusResponse = Message("{0}OrderStatusResponse");
            AccountInfo = Message("{0}AccountInfo");
            TradingStatistic = Message("{0}TradingStatistic");
            RiskInfo = Message("{0}RiskInfo");
            Commission = Message("{0}MarketCommission");
            InfoRequest = Message("{0}AccountInfoRequest");
            InfoResponse = Message("{0}AccountInfoResponse");
            GroupRequest = Message("{0}AccountsInfoByGroupIdRequest");
            GroupResponse = Message("{0}AccountsInfoByGroupIdResponse");
            InfoUpdateRequest = Message("{0}AccountInfoUpdateRequest");
            CreationRequest = Message("{0}AccountCreationRequest");
            ReloadRequest = Message("{0}AccountReloadBalanceRequest");
            NamesResponse = Message("{0}AccountsNamesResponse");
            LinkInfo = Message("User{0}AccountLinkInfo");
            LinkUpdateRequest = Message("User{0}AccountLinkInfoUpdateRequest");
            LinksResponse = Message("User{0}AccountLinksResponse");
        }

        #endregion

        #region The markets

        public static Market Equity { get; } = new Market("Equity")
        {
            ExecutionChannel = 3, MarketChannel = 2, HistoricalChannel = 4,
            Group = "EquityMarket", ExecutionAccess = "ExecutionData", MarketAccess = "MarketData", HistoricalAccess = "HistoricalData",
            NamesInfoType = 2, LinksInfoType = 3,
            ShortSide = "SellShort", QuoteReason = "TradeUpdate", PrintReason = "LastPrice",
            AccountOpenUpdate = typeof(EquityAccountOpenUpdate), ConnectionStatus = typeof(ExecutorAccountConnectionStatus),
            RoutesRequest = typeof(SupportedRoutesRequest), RoutesResponse = typeof(SupportedRoutesResponse),
            LinkedRequest = typeof(LinkedEquityAccountsRequest), LinkedResponse = typeof(LinkedEquityAccountsResponse),
            StatusInfo = (last, sending) => ((EquityTradingData)last).CreateOrderStatusInfo((EquitySending)sending),
            StatisticUpdate = info => new EquityAccountInfoUpdate((EquityAccountInfo)info, EquityAccountInfoUpdateType.TradingStatisticUpdate),
            FullUpdate = info => new EquityAccountInfoUpdate((EquityAccountInfo)info, EquityAccountInfoUpdateType.AccountInfoUpdate
                | EquityAccountInfoUpdateType.TradingStatisticUpdate | EquityAccountInfoUpdateType.RiskInfoUpdate),
        };

        public static Market Crypto { get; } = new Market("Crypto")
        {
            ExecutionChannel = 8, MarketChannel = 6, HistoricalChannel = 7,
            Group = "CryptoMarket", ExecutionAccess = "CryptoExecutionData", MarketAccess = "CryptoMarketData", HistoricalAccess = "CryptoHistoricalData",
            NamesInfoType = 4, LinksInfoType = 5,
            ShortSide = "Sell", QuoteReason = "BidAsk", PrintReason = "Last",
            AccountOpenUpdate = typeof(AccountCryptoOpenUpdate), ConnectionStatus = typeof(CryptoExecutorAccountConnectionStatus),
            RoutesRequest = typeof(SupportedCryptoRoutesRequest), RoutesResponse = typeof(SupportedCryptoRoutesResponse),
            LinkedRequest = typeof(CryptoLinkedAccountsRequest), LinkedResponse = typeof(CryptoLinkedAccountsResponse),
            StatusInfo = (last, sending) => ((CryptoTradingData)last).CreateOrderStatusInfo((CryptoSending)sending),
            StatisticUpdate = info => new CryptoAccountInfoUpdate((CryptoAccountInfo)info, CryptoAccountInfoUpdateType.TradingStatistic),
            FullUpdate = info => new CryptoAccountInfoUpdate((CryptoAccountInfo)info, CryptoAccountInfoUpdateType.BaseInfo
                | CryptoAccountInfoUpdateType.TradingStatistic | CryptoAccountInfoUpdateType.RiskInfo),
        };

        public static Market Futures { get; } = new Market("Futures")
        {
            ExecutionChannel = 23, MarketChannel = 21, HistoricalChannel = 22,
            Group = "FuturesMarket", ExecutionAccess = "FuturesExecutionData", MarketAccess = "FuturesMarketData", HistoricalAccess = "FuturesHistoricalData",
            NamesInfoType = 6, LinksInfoType = 7,
            ShortSide = "Sell", QuoteReason = "Quote", PrintReason = "Last",
            AccountOpenUpdate = typeof(AccountFuturesOpenUpdate), ConnectionStatus = typeof(FuturesExecutorAccountConnectionStatus),
            RoutesRequest = typeof(SupportedFuturesRoutesRequest), RoutesResponse = typeof(SupportedFuturesRoutesResponse),
            LinkedRequest = typeof(FuturesLinkedAccountsRequest), LinkedResponse = typeof(FuturesLinkedAccountsResponse),
            StatusInfo = (last, sending) => ((FuturesTradingData)last).CreateOrderStatusInfo((FuturesSending)sending),
            StatisticUpdate = info => new FuturesAccountInfoUpdate((FuturesAccountInfo)info, FuturesAccountInfoUpdateType.Statistic),
            FullUpdate = info => new FuturesAccountInfoUpdate((FuturesAccountInfo)info, FuturesAccountInfoUpdateType.Common
                | FuturesAccountInfoUpdateType.Statistic | FuturesAccountInfoUpdateType.RiskInfo),
        };

        public static Market[] All { get; } = { Equity, Crypto, Futures };

        #endregion

        #region Methods

        /// <summary>The framework message class named by the format, {0} being the market's name.</summary>
        private Type Message(string format)
        {
            return typeof(DradaLixSession).Assembly.GetTypes().Single(type => type.Name == string.Format(format, Name));
        }

        #endregion
    }
}
