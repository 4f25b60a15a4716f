namespace Platform.Localization.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Written in the form the StronglyTypedResourceBuilder gives, over Resources.resx beside it.
    // Public, because XAML reads the strings through x:Static.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Platform.Localization.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to About.
        /// </summary>
        public static string About
        {
            get
            {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Account Linking.
        /// </summary>
        public static string AccountLinking
        {
            get
            {
                return ResourceManager.GetString("AccountLinking", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Account Summary.
        /// </summary>
        public static string AccountSummary
        {
            get
            {
                return ResourceManager.GetString("AccountSummary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Account Summary (Simple).
        /// </summary>
        public static string AccountSummarySimple
        {
            get
            {
                return ResourceManager.GetString("AccountSummarySimple", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activity.
        /// </summary>
        public static string Activity
        {
            get
            {
                return ResourceManager.GetString("Activity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Crypto Alert.
        /// </summary>
        public static string AddCryptoAlert
        {
            get
            {
                return ResourceManager.GetString("AddCryptoAlert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Equity Alert.
        /// </summary>
        public static string AddEquityAlert
        {
            get
            {
                return ResourceManager.GetString("AddEquityAlert", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Admin Panel.
        /// </summary>
        public static string AdminPanel
        {
            get
            {
                return ResourceManager.GetString("AdminPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Advanced Crypto Order Book.
        /// </summary>
        public static string AdvancedCryptoOrderBook
        {
            get
            {
                return ResourceManager.GetString("AdvancedCryptoOrderBook", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alert Manager.
        /// </summary>
        public static string AlertManager
        {
            get
            {
                return ResourceManager.GetString("AlertManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alert Manager.
        /// </summary>
        public static string AlertManagerWindow
        {
            get
            {
                return ResourceManager.GetString("AlertManagerWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Allowed Stocks.
        /// </summary>
        public static string AllowedStocksEditor
        {
            get
            {
                return ResourceManager.GetString("AllowedStocksEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Available Crypto Currencies.
        /// </summary>
        public static string AvailableCryptoCurrencies
        {
            get
            {
                return ResourceManager.GetString("AvailableCryptoCurrencies", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bars Style Settings.
        /// </summary>
        public static string BarsStyleSettings
        {
            get
            {
                return ResourceManager.GetString("BarsStyleSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Board View.
        /// </summary>
        public static string BoardView
        {
            get
            {
                return ResourceManager.GetString("BoardView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Buy.
        /// </summary>
        public static string Buy
        {
            get
            {
                return ResourceManager.GetString("Buy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Chart.
        /// </summary>
        public static string Chart
        {
            get
            {
                return ResourceManager.GetString("Chart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The chat is not available..
        /// </summary>
        public static string ChatNotAvailable
        {
            get
            {
                return ResourceManager.GetString("ChatNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Column Chooser.
        /// </summary>
        public static string ColumnChooser
        {
            get
            {
                return ResourceManager.GetString("ColumnChooser", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm Order.
        /// </summary>
        public static string ConfirmOrder
        {
            get
            {
                return ResourceManager.GetString("ConfirmOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Account Linking.
        /// </summary>
        public static string CryptoAccountLinking
        {
            get
            {
                return ResourceManager.GetString("CryptoAccountLinking", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Account Summary.
        /// </summary>
        public static string CryptoAccountSummary
        {
            get
            {
                return ResourceManager.GetString("CryptoAccountSummary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Activity.
        /// </summary>
        public static string CryptoActivity
        {
            get
            {
                return ResourceManager.GetString("CryptoActivity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Admin Panel.
        /// </summary>
        public static string CryptoAdminPanel
        {
            get
            {
                return ResourceManager.GetString("CryptoAdminPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Alert Manager.
        /// </summary>
        public static string CryptoAlertManager
        {
            get
            {
                return ResourceManager.GetString("CryptoAlertManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Board View.
        /// </summary>
        public static string CryptoBoardView
        {
            get
            {
                return ResourceManager.GetString("CryptoBoardView", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Chart.
        /// </summary>
        public static string CryptoChart
        {
            get
            {
                return ResourceManager.GetString("CryptoChart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Order Book.
        /// </summary>
        public static string CryptoOrderBook
        {
            get
            {
                return ResourceManager.GetString("CryptoOrderBook", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Order Entry.
        /// </summary>
        public static string CryptoOrderEntry
        {
            get
            {
                return ResourceManager.GetString("CryptoOrderEntry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Order Entry Plus.
        /// </summary>
        public static string CryptoOrderEntryPlus
        {
            get
            {
                return ResourceManager.GetString("CryptoOrderEntryPlus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Orders.
        /// </summary>
        public static string CryptoOrders
        {
            get
            {
                return ResourceManager.GetString("CryptoOrders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Pendings.
        /// </summary>
        public static string CryptoPendings
        {
            get
            {
                return ResourceManager.GetString("CryptoPendings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Positions.
        /// </summary>
        public static string CryptoPositions
        {
            get
            {
                return ResourceManager.GetString("CryptoPositions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Risk Info.
        /// </summary>
        public static string CryptoRiskInfo
        {
            get
            {
                return ResourceManager.GetString("CryptoRiskInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Time &amp; Sales.
        /// </summary>
        public static string CryptoTnS
        {
            get
            {
                return ResourceManager.GetString("CryptoTnS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Crypto Trades.
        /// </summary>
        public static string CryptoTrades
        {
            get
            {
                return ResourceManager.GetString("CryptoTrades", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom Filter Editor.
        /// </summary>
        public static string CustomFilterEditor
        {
            get
            {
                return ResourceManager.GetString("CustomFilterEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom Hotkeys.
        /// </summary>
        public static string CustomHotkeys
        {
            get
            {
                return ResourceManager.GetString("CustomHotkeys", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data Window.
        /// </summary>
        public static string DataWindow
        {
            get
            {
                return ResourceManager.GetString("DataWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 15 Minutes.
        /// </summary>
        public static string DatePeriodFifteenMinutes
        {
            get
            {
                return ResourceManager.GetString("DatePeriodFifteenMinutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 5 Minutes.
        /// </summary>
        public static string DatePeriodFiveMinutes
        {
            get
            {
                return ResourceManager.GetString("DatePeriodFiveMinutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 Day.
        /// </summary>
        public static string DatePeriodOneDay
        {
            get
            {
                return ResourceManager.GetString("DatePeriodOneDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 Hour.
        /// </summary>
        public static string DatePeriodOneHour
        {
            get
            {
                return ResourceManager.GetString("DatePeriodOneHour", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 Minute.
        /// </summary>
        public static string DatePeriodOneMinute
        {
            get
            {
                return ResourceManager.GetString("DatePeriodOneMinute", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 Month.
        /// </summary>
        public static string DatePeriodOneMonth
        {
            get
            {
                return ResourceManager.GetString("DatePeriodOneMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 Week.
        /// </summary>
        public static string DatePeriodOneWeek
        {
            get
            {
                return ResourceManager.GetString("DatePeriodOneWeek", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 30 Minutes.
        /// </summary>
        public static string DatePeriodThirtyMinutes
        {
            get
            {
                return ResourceManager.GetString("DatePeriodThirtyMinutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 2 Minutes.
        /// </summary>
        public static string DatePeriodTwoMinutes
        {
            get
            {
                return ResourceManager.GetString("DatePeriodTwoMinutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Drawing Manager.
        /// </summary>
        public static string DrawingManagerWindow
        {
            get
            {
                return ResourceManager.GetString("DrawingManagerWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Filter.
        /// </summary>
        public static string EditFilter
        {
            get
            {
                return ResourceManager.GetString("EditFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edit Routes.
        /// </summary>
        public static string EditRoutes
        {
            get
            {
                return ResourceManager.GetString("EditRoutes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export to Excel.
        /// </summary>
        public static string ExportToExcel
        {
            get
            {
                return ResourceManager.GetString("ExportToExcel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exposure.
        /// </summary>
        public static string Exposure
        {
            get
            {
                return ResourceManager.GetString("Exposure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fast Order.
        /// </summary>
        public static string FastOrder
        {
            get
            {
                return ResourceManager.GetString("FastOrder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fast Replace.
        /// </summary>
        public static string FastReplace
        {
            get
            {
                return ResourceManager.GetString("FastReplace", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Focus Symbol to Trades Table.
        /// </summary>
        public static string FocusSymboltoTradesTable
        {
            get
            {
                return ResourceManager.GetString("FocusSymboltoTradesTable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fundamental Data.
        /// </summary>
        public static string FundamentalData
        {
            get
            {
                return ResourceManager.GetString("FundamentalData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hotkeys.
        /// </summary>
        public static string Hotkeys
        {
            get
            {
                return ResourceManager.GetString("Hotkeys", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Indicator Settings.
        /// </summary>
        public static string IndicatorSettings
        {
            get
            {
                return ResourceManager.GetString("IndicatorSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Indicators Manager.
        /// </summary>
        public static string IndicatorsManager
        {
            get
            {
                return ResourceManager.GetString("IndicatorsManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Level 1.
        /// </summary>
        public static string Level1
        {
            get
            {
                return ResourceManager.GetString("Level1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Level 2.
        /// </summary>
        public static string Level2
        {
            get
            {
                return ResourceManager.GetString("Level2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to send {0}?.
        /// </summary>
        public static string MessageAreYouSureWantToSend
        {
            get
            {
                return ResourceManager.GetString("MessageAreYouSureWantToSend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string MessageCaptionError
        {
            get
            {
                return ResourceManager.GetString("MessageCaptionError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to close the application?.
        /// </summary>
        public static string MessageCloseApplication
        {
            get
            {
                return ResourceManager.GetString("MessageCloseApplication", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirmation.
        /// </summary>
        public static string MessageConfirmationCaption
        {
            get
            {
                return ResourceManager.GetString("MessageConfirmationCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fast Order.
        /// </summary>
        public static string MessageFastOrderCaption
        {
            get
            {
                return ResourceManager.GetString("MessageFastOrderCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have open positions..
        /// </summary>
        public static string MessageYouHaveOpenPositions
        {
            get
            {
                return ResourceManager.GetString("MessageYouHaveOpenPositions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to News.
        /// </summary>
        public static string News
        {
            get
            {
                return ResourceManager.GetString("News", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string Ok
        {
            get
            {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Orders.
        /// </summary>
        public static string Orders
        {
            get
            {
                return ResourceManager.GetString("Orders", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pendings.
        /// </summary>
        public static string Pendings
        {
            get
            {
                return ResourceManager.GetString("Pendings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Positions.
        /// </summary>
        public static string Positions
        {
            get
            {
                return ResourceManager.GetString("Positions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Preferences.
        /// </summary>
        public static string Preferences
        {
            get
            {
                return ResourceManager.GetString("Preferences", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restricted Stocks.
        /// </summary>
        public static string RestrictedStocksEditor
        {
            get
            {
                return ResourceManager.GetString("RestrictedStocksEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Risk Info.
        /// </summary>
        public static string RiskInfo
        {
            get
            {
                return ResourceManager.GetString("RiskInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Risk Per Symbol.
        /// </summary>
        public static string RiskPerSymbol
        {
            get
            {
                return ResourceManager.GetString("RiskPerSymbol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sell.
        /// </summary>
        public static string Sell
        {
            get
            {
                return ResourceManager.GetString("Sell", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Short Allowed Stocks.
        /// </summary>
        public static string ShortAllowedStocksEditor
        {
            get
            {
                return ResourceManager.GetString("ShortAllowedStocksEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Short Restricted Stocks.
        /// </summary>
        public static string ShortRestrictedStocksEditor
        {
            get
            {
                return ResourceManager.GetString("ShortRestrictedStocksEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Additional Columns.
        /// </summary>
        public static string ShowAdditionalFilter
        {
            get
            {
                return ResourceManager.GetString("ShowAdditionalFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Slot.
        /// </summary>
        public static string SlotN
        {
            get
            {
                return ResourceManager.GetString("SlotN", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Slots Manager.
        /// </summary>
        public static string SlotsManager
        {
            get
            {
                return ResourceManager.GetString("SlotsManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string Time
        {
            get
            {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time &amp; Sales.
        /// </summary>
        public static string TimeAndSale
        {
            get
            {
                return ResourceManager.GetString("TimeAndSale", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time &amp; Sales Plus.
        /// </summary>
        public static string TimeAndSalePlus
        {
            get
            {
                return ResourceManager.GetString("TimeAndSalePlus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trades.
        /// </summary>
        public static string Trades
        {
            get
            {
                return ResourceManager.GetString("Trades", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Management.
        /// </summary>
        public static string UserManagement
        {
            get
            {
                return ResourceManager.GetString("UserManagement", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        public static string View
        {
            get
            {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Watch List.
        /// </summary>
        public static string WatchList
        {
            get
            {
                return ResourceManager.GetString("WatchList", resourceCulture);
            }
        }
    }
}
