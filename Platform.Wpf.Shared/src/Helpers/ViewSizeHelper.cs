/*
 * Maps a view name to the default window size a view opens with. Sizes are width then height in
 * device-independent units, held in static readonly fields. Several view kinds share one size, and
 * any view without its own case falls back to 400 by 500.
 */
using Platform.Shared.Constants;
using System.Windows;

namespace Platform.Wpf.Shared.Helpers
{
    public static class ViewSizeHelper
    {
        /// <summary>
        /// Fallback for every view name the switch does not list.
        /// </summary>
        private static readonly Size DefaultSize = new Size(400, 500);
        private static readonly Size DefaultLevel2Size = new Size(400, 500);
        /// <summary>
        /// Time-and-sale, Level 2 and the fallback all hold 400 by 500 but are separate fields, so
        /// each can change on its own.
        /// </summary>
        private static readonly Size DefaultTimeAndSaleSize = new Size(400, 500);
        private static readonly Size DefaultTimeSize = new Size(275, 200);
        private static readonly Size DefaultChartSize = new Size(900, 600);
        private static readonly Size DefaultLevel1Size = new Size(475, 200);
        private static readonly Size DefaultTradesSize = new Size(600, 500);
        private static readonly Size DefaultBoardViewSize = new Size(600, 500);
        private static readonly Size DefaultPendingsSize = new Size(600, 500);
        private static readonly Size DefaultOrdersSize = new Size(600, 500);
        /// <summary>
        /// Returned for the FundamentalData view; the field is used as spelled.
        /// </summary>
        private static readonly Size DefaulFundamentalDataSize = new Size(450, 175);
        private static readonly Size DefaultActivitySize = new Size(600, 500);
        private static readonly Size DefaultAccountSummarySize = new Size(300, 425);
        /// <summary>
        /// The crypto account summary is taller than the equity one, 300 by 500 against 300 by 425.
        /// </summary>
        private static readonly Size DefaultCryptoAccountSummarySize = new Size(300, 500);
        private static readonly Size DefaultAccountSummarySimpleSize = new Size(500, 250);
        private static readonly Size DefaultRiskInfoSize = new Size(300, 500);
        /// <summary>
        /// The hot-key, custom hot-key, preferences and slots-manager sizes are public, so other
        /// code can read them directly without going through the switch.
        /// </summary>
        public static readonly Size DefaultHotkeysSize = new Size(400, 500);
        public static readonly Size DefaultCustomHotkeysSize = new Size(600, 500);
        private static readonly Size DefaultPositionsSize = new Size(600, 500);
        private static readonly Size DefaultAdminPanelSize = new Size(950, 600);
        private static readonly Size DefaultUserManagementSize = new Size(750, 400);
        private static readonly Size DefaultAccountLinkingSize = new Size(750, 400);
        private static readonly Size DefaultNewsSize = new Size(600, 400);
        public static readonly Size DefaultPreferencesSize = new Size(400, 500);
        public static readonly Size DefaultSlotsManagerSize = new Size(225, 270);
        private static readonly Size DefaultWatchListSize = new Size(300, 400);
        private static readonly Size DefaultCryptoRiskInfoSize = new Size(300, 200);
        private static readonly Size DefaultTickersSize = new Size(600, 500);
        private static readonly Size DefaultAlertManagerSize = new Size(850, 350);
        private static readonly Size DefaultChatSize = new Size(300, 150);
        private static readonly Size DefaultCryptoOrderEntryPlus = new Size(500, 290);
        private static readonly Size DefaultCryptoOrderEntry = new Size(540, 200);
        private static readonly Size DefaultAdvancedCryptoOrderBook = new Size(760, 600);

        /// <summary>
        /// Only looks the size up and changes no state. Size is a struct, so each caller gets its
        /// own copy and cannot alter the stored defaults.
        /// </summary>
        public static Size UpdateSize(ViewsNames windowType)
        {
            switch (windowType)
            {
                case ViewsNames.Level2:
                    return DefaultLevel2Size;
                // MarketReplay falls through to the TimeAndSale case and shares its 400 by 500
                // size.
                case ViewsNames.MarketReplay:
                case ViewsNames.TimeAndSale:
                    return DefaultTimeAndSaleSize;
                // Etf returns the 275 by 200 field named for time.
                case ViewsNames.Etf:
                    return DefaultTimeSize;
                case ViewsNames.Chart:
                    return DefaultChartSize;
                // Level1 is wide and short, 475 by 200.
                case ViewsNames.Level1:
                    return DefaultLevel1Size;
                case ViewsNames.Trades:
                    return DefaultTradesSize;
                case ViewsNames.BoardView:
                    return DefaultBoardViewSize;
                case ViewsNames.Pendings:
                    return DefaultPendingsSize;
                case ViewsNames.OrderExecutions:
                    return DefaultOrdersSize;
                case ViewsNames.FundamentalData:
                    return DefaulFundamentalDataSize;
                case ViewsNames.Activity:
                    return DefaultActivitySize;
                case ViewsNames.AccountSummary:
                    return DefaultAccountSummarySize;
                case ViewsNames.AccountSummarySimple:
                    return DefaultAccountSummarySimpleSize;
                case ViewsNames.RiskInfo:
                    return DefaultRiskInfoSize;
                case ViewsNames.Hotkeys:
                    return DefaultHotkeysSize;
                case ViewsNames.CustomHotkeysSetup:
                    return DefaultCustomHotkeysSize;
                case ViewsNames.Positions:
                    return DefaultPositionsSize;
                case ViewsNames.Preferences:
                    return DefaultPreferencesSize;
                case ViewsNames.AdminPanel:
                    return DefaultAdminPanelSize;
                case ViewsNames.UserManagement:
                    return DefaultUserManagementSize;
                case ViewsNames.AccountLinking:
                    return DefaultAccountLinkingSize;
                case ViewsNames.NewsViewer:
                    return DefaultNewsSize;
                case ViewsNames.SlotsManager:
                    return DefaultSlotsManagerSize;
                case ViewsNames.WatchList:
                    return DefaultWatchListSize;
                // Most crypto views reuse their equity counterparts' fields; e.g. CryptoChart gets
                // the same 900 by 600 as Chart. Account summary and risk info have their own
                // crypto sizes, 300 by 500 and 300 by 200.
                case ViewsNames.CryptoChart:
                    return DefaultChartSize;
                case ViewsNames.CryptoOrderEntry:
                    return DefaultCryptoOrderEntry;
                case ViewsNames.CryptoActivity:
                    return DefaultActivitySize;
                case ViewsNames.CryptoPendings:
                    return DefaultPendingsSize;
                case ViewsNames.CryptoPositions:
                    return DefaultPositionsSize;
                case ViewsNames.CryptoOrders:
                    return DefaultOrdersSize;
                case ViewsNames.CryptoTrades:
                    return DefaultTradesSize;
                case ViewsNames.CryptoAccountSummary:
                    return DefaultCryptoAccountSummarySize;
                case ViewsNames.CryptoRiskInfo:
                    return DefaultCryptoRiskInfoSize;
                case ViewsNames.CryptoAccountLinking:
                    return DefaultAccountLinkingSize;
                case ViewsNames.CryptoAdminPanel:
                    return DefaultAdminPanelSize;
                case ViewsNames.CryptoTickers:
                    return DefaultTickersSize;
                // Both alert managers share one 850 by 350 size.
                case ViewsNames.EquityAlertManager:
                case ViewsNames.CryptoAlertManager:
                    return DefaultAlertManagerSize;
                case ViewsNames.Chat:
                    return DefaultChatSize;
                case ViewsNames.CryptoOrderEntryPlus:
                    return DefaultCryptoOrderEntryPlus;
                case ViewsNames.CryptoAdvancedOrderBook:
                    return DefaultAdvancedCryptoOrderBook;
                // The futures linking and admin views reuse the equity fields, 750 by 400 and 950
                // by 600.
                case ViewsNames.FuturesAccountLinking:
                    return DefaultAccountLinkingSize;
                case ViewsNames.FuturesAdminPanel:
                    return DefaultAdminPanelSize;
                // Any other value, including a new ViewsNames member with no case here, gets 400
                // by 500.
                default:
                    return DefaultSize;
            }
        }
    }
}
