namespace Platform.Shared.Constants
{
    /// <summary>
    /// The widgets the shell can open. A docked panel is named "&lt;ViewsNames&gt;_&lt;id&gt;", and
    /// a saved layout finds each widget again by parsing that name back.
    /// </summary>
    public enum ViewsNames
    {
        AccountLinking,
        AccountSummary,
        AccountSummarySimple,
        AccountSummaryView,
        Activity,
        AdminPanel,
        AdvancedChart,
        AdvancedTicket,
        AlertsManagerView,
        AlgoBrokerMetrics,
        AlgoStateMetrics,
        AlgoTradeMetrics,
        BoardView,
        Chart,
        Chat,
        CryptoAccountLinking,
        CryptoAccountSummary,
        CryptoActivity,
        CryptoAdminPanel,
        CryptoAdvancedOrderBook,
        CryptoAlertManager,
        CryptoAlertsManagerView,
        CryptoChart,
        CryptoOrderEntry,
        CryptoOrderEntryPlus,
        CryptoOrders,
        CryptoPendings,
        CryptoPositions,
        CryptoRiskInfo,
        CryptoTickers,
        CryptoTimeSales,
        CryptoTrades,
        CustomHotkeysSetup,
        DepthOfMarket,
        EquityAlertManager,
        Etf,
        FundamentalData,
        FuturesAccountLinking,
        FuturesAdminPanel,
        FuturesTicket,
        Hotkeys,
        Level1,
        Level2,
        MarketReplay,
        NewsViewer,
        OrderExecutions,
        Pendings,
        Positions,
        Preferences,
        Quotes,
        RiskInfo,
        SimpleChart,
        SimpleTicket,
        SlotsManager,
        TickChart,
        TimeAndSale,
        TimeSales,
        TimeSalesCourse,
        Trades,
        UserManagement,
        VenuesMonitoring,
        VenuesState,
        VenuesStatistics,
        WatchList,
        WatchListAdvanced,

        /// <summary>
        /// The equity risk per symbol grid, opened from the shell's equity menu bar.
        /// </summary>
        RiskPerSymbol,

        /// <summary>
        /// The widgets of both markets (United views), opened from the stock layouts.
        /// </summary>
        Exposure,
        UnifiedOrders,
        UnifiedPendings,
        UnifiedPositions,
        UnifiedTrades,
        UnifiedActivity,

        /// <summary>
        /// Opened from the stock equity layout.
        /// </summary>
        TimeAndSalePlus,
        LocateOrders,

        /// <summary>
        /// The crypto order book with its order-entry strip, opened from the stock crypto layout.
        /// </summary>
        CryptoOrderBook
    }
}
