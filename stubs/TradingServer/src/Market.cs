// Stand-in for the trading server: the three markets it serves (equity, crypto, futures), each
// with its channels, data accesses and the framework message classes it speaks.
namespace TradingServer
{
    using System;
    using DradaLix.Framework.Extensions;
    using DradaLix.Framework.Messages;
    using DradaLix.Framework.Messages.ExecutionData;
    using DradaLix.Framework.Messages.RequestsAndResults;
    using DradaLix.Interfaces;
    using DradaLix.Shared;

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

        #region The markets

        public static Market Equity { get; } = new Market
        {
            Name = "Equity", ExecutionChannel = 3, MarketChannel = 2, HistoricalChannel = 4,
            Group = "EquityMarket", ExecutionAccess = "ExecutionData", MarketAccess = "MarketData", HistoricalAccess = "HistoricalData",
            NamesInfoType = 2, LinksInfoType = 3,
            ShortSide = "SellShort", QuoteReason = "TradeUpdate", PrintReason = "LastPrice",
            NewOrder = typeof(NewEquityOrder), CancelOrder = typeof(CancelEquityOrder),
            Sending = typeof(EquitySending), Pending = typeof(EquityPending), Reject = typeof(EquityReject),
            Trade = typeof(EquityTrade), Position = typeof(EquityPosition), PositionOpenUpdate = typeof(EquityPositionOpenUpdate),
            AccountOpenUpdate = typeof(EquityAccountOpenUpdate), Cancelling = typeof(EquityCancelling),
            Canceled = typeof(EquityCanceled), CancelReject = typeof(EquityCancelReject),
            ConnectionStatus = typeof(ExecutorAccountConnectionStatus),
            HistoryRequest = typeof(EquityExecutionHistoryRequest), HistoryResponse = typeof(EquityExecutionHistoryResponse),
            StatusRequest = typeof(EquityOrderStatusRequest), StatusResponse = typeof(EquityOrderStatusResponse),
            RoutesRequest = typeof(SupportedRoutesRequest), RoutesResponse = typeof(SupportedRoutesResponse),
            StatusInfo = (last, sending) => ((EquityTradingData)last).CreateOrderStatusInfo((EquitySending)sending),
            AccountInfo = typeof(EquityAccountInfo), TradingStatistic = typeof(EquityTradingStatistic),
            RiskInfo = typeof(EquityRiskInfo), Commission = typeof(EquityMarketCommission),
            LinkedRequest = typeof(LinkedEquityAccountsRequest), LinkedResponse = typeof(LinkedEquityAccountsResponse),
            InfoRequest = typeof(EquityAccountInfoRequest), InfoResponse = typeof(EquityAccountInfoResponse),
            GroupRequest = typeof(EquityAccountsInfoByGroupIdRequest), GroupResponse = typeof(EquityAccountsInfoByGroupIdResponse),
            InfoUpdateRequest = typeof(EquityAccountInfoUpdateRequest), CreationRequest = typeof(EquityAccountCreationRequest),
            ReloadRequest = typeof(EquityAccountReloadBalanceRequest), NamesResponse = typeof(EquityAccountsNamesResponse),
            LinkInfo = typeof(UserEquityAccountLinkInfo), LinkUpdateRequest = typeof(UserEquityAccountLinkInfoUpdateRequest),
            LinksResponse = typeof(UserEquityAccountLinksResponse),
            StatisticUpdate = info => new EquityAccountInfoUpdate((EquityAccountInfo)info, EquityAccountInfoUpdateType.TradingStatisticUpdate),
            FullUpdate = info => new EquityAccountInfoUpdate((EquityAccountInfo)info, EquityAccountInfoUpdateType.AccountInfoUpdate
                | EquityAccountInfoUpdateType.TradingStatisticUpdate | EquityAccountInfoUpdateType.RiskInfoUpdate),
        };

        public static Market Crypto { get; } = new Market
        {
            Name = "Crypto", ExecutionChannel = 8, MarketChannel = 6, HistoricalChannel = 7,
            Group = "CryptoMarket", ExecutionAccess = "CryptoExecutionData", MarketAccess = "CryptoMarketData", HistoricalAccess = "CryptoHistoricalData",
            NamesInfoType = 4, LinksInfoType = 5,
            ShortSide = "Sell", QuoteReason = "BidAsk", PrintReason = "Last",
            NewOrder = typeof(NewCryptoOrder), CancelOrder = typeof(CancelCryptoOrder),
            Sending = typeof(CryptoSending), Pending = typeof(CryptoPending), Reject = typeof(CryptoReject),
            Trade = typeof(CryptoTrade), Position = typeof(CryptoPosition), PositionOpenUpdate = typeof(CryptoPositionOpenUpdate),
            AccountOpenUpdate = typeof(AccountCryptoOpenUpdate), Cancelling = typeof(CryptoCancelling),
            Canceled = typeof(CryptoCanceled), CancelReject = typeof(CryptoCancelReject),
            ConnectionStatus = typeof(CryptoExecutorAccountConnectionStatus),
            HistoryRequest = typeof(CryptoExecutionHistoryRequest), HistoryResponse = typeof(CryptoExecutionHistoryResponse),
            StatusRequest = typeof(CryptoOrderStatusRequest), StatusResponse = typeof(CryptoOrderStatusResponse),
            RoutesRequest = typeof(SupportedCryptoRoutesRequest), RoutesResponse = typeof(SupportedCryptoRoutesResponse),
            StatusInfo = (last, sending) => ((CryptoTradingData)last).CreateOrderStatusInfo((CryptoSending)sending),
            AccountInfo = typeof(CryptoAccountInfo), TradingStatistic = typeof(CryptoTradingStatistic),
            RiskInfo = typeof(CryptoRiskInfo), Commission = typeof(CryptoMarketCommission),
            LinkedRequest = typeof(CryptoLinkedAccountsRequest), LinkedResponse = typeof(CryptoLinkedAccountsResponse),
            InfoRequest = typeof(CryptoAccountInfoRequest), InfoResponse = typeof(CryptoAccountInfoResponse),
            GroupRequest = typeof(CryptoAccountsInfoByGroupIdRequest), GroupResponse = typeof(CryptoAccountsInfoByGroupIdResponse),
            InfoUpdateRequest = typeof(CryptoAccountInfoUpdateRequest), CreationRequest = typeof(CryptoAccountCreationRequest),
            ReloadRequest = typeof(CryptoAccountReloadBalanceRequest), NamesResponse = typeof(CryptoAccountsNamesResponse),
            LinkInfo = typeof(UserCryptoAccountLinkInfo), LinkUpdateRequest = typeof(UserCryptoAccountLinkInfoUpdateRequest),
            LinksResponse = typeof(UserCryptoAccountLinksResponse),
            StatisticUpdate = info => new CryptoAccountInfoUpdate((CryptoAccountInfo)info, CryptoAccountInfoUpdateType.TradingStatistic),
            FullUpdate = info => new CryptoAccountInfoUpdate((CryptoAccountInfo)info, CryptoAccountInfoUpdateType.BaseInfo
                | CryptoAccountInfoUpdateType.TradingStatistic | CryptoAccountInfoUpdateType.RiskInfo),
        };

        public static Market Futures { get; } = new Market
        {
            Name = "Futures", ExecutionChannel = 23, MarketChannel = 21, HistoricalChannel = 22,
            Group = "FuturesMarket", ExecutionAccess = "FuturesExecutionData", MarketAccess = "FuturesMarketData", HistoricalAccess = "FuturesHistoricalData",
            NamesInfoType = 6, LinksInfoType = 7,
            ShortSide = "Sell", QuoteReason = "Quote", PrintReason = "Last",
            NewOrder = typeof(NewFuturesOrder), CancelOrder = typeof(CancelFuturesOrder),
            Sending = typeof(FuturesSending), Pending = typeof(FuturesPending), Reject = typeof(FuturesReject),
            Trade = typeof(FuturesTrade), Position = typeof(FuturesPosition), PositionOpenUpdate = typeof(FuturesPositionOpenUpdate),
            AccountOpenUpdate = typeof(AccountFuturesOpenUpdate), Cancelling = typeof(FuturesCancelling),
            Canceled = typeof(FuturesCanceled), CancelReject = typeof(FuturesCancelReject),
            ConnectionStatus = typeof(FuturesExecutorAccountConnectionStatus),
            HistoryRequest = typeof(FuturesExecutionHistoryRequest), HistoryResponse = typeof(FuturesExecutionHistoryResponse),
            StatusRequest = typeof(FuturesOrderStatusRequest), StatusResponse = typeof(FuturesOrderStatusResponse),
            RoutesRequest = typeof(SupportedFuturesRoutesRequest), RoutesResponse = typeof(SupportedFuturesRoutesResponse),
            StatusInfo = (last, sending) => ((FuturesTradingData)last).CreateOrderStatusInfo((FuturesSending)sending),
            AccountInfo = typeof(FuturesAccountInfo), TradingStatistic = typeof(FuturesTradingStatistic),
            RiskInfo = typeof(FuturesRiskInfo), Commission = typeof(FuturesMarketCommission),
            LinkedRequest = typeof(FuturesLinkedAccountsRequest), LinkedResponse = typeof(FuturesLinkedAccountsResponse),
            InfoRequest = typeof(FuturesAccountInfoRequest), InfoResponse = typeof(FuturesAccountInfoResponse),
            GroupRequest = typeof(FuturesAccountsInfoByGroupIdRequest), GroupResponse = typeof(FuturesAccountsInfoByGroupIdResponse),
            InfoUpdateRequest = typeof(FuturesAccountInfoUpdateRequest), CreationRequest = typeof(FuturesAccountCreationRequest),
            ReloadRequest = typeof(FuturesAccountReloadBalanceRequest), NamesResponse = typeof(FuturesAccountsNamesResponse),
            LinkInfo = typeof(UserFuturesAccountLinkInfo), LinkUpdateRequest = typeof(UserFuturesAccountLinkInfoUpdateRequest),
            LinksResponse = typeof(UserFuturesAccountLinksResponse),
            StatisticUpdate = info => new FuturesAccountInfoUpdate((FuturesAccountInfo)info, FuturesAccountInfoUpdateType.Statistic),
            FullUpdate = info => new FuturesAccountInfoUpdate((FuturesAccountInfo)info, FuturesAccountInfoUpdateType.Common
                | FuturesAccountInfoUpdateType.Statistic | FuturesAccountInfoUpdateType.RiskInfo),
        };

        public static Market[] All { get; } = { Equity, Crypto, Futures };

        #endregion
    }
}
