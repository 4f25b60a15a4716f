/*
 * Runs the main window's widget bookkeeping. AddView picks the lowest free panel id, builds the
 * view for the widget's name and market through the WidgetViews table, records the id in the
 * settings' UsedIds and raises CreateAddView. View models enter and leave the tracked list through
 * AddViewModel and RemoveViewModel. UpdateSettingsData and ExportSettings rewrite UsedIds and each
 * widget's settings by id, and UpdatePlatformData hands saved settings back by id. Symbol entry,
 * the open-position check and the change-password request are also routed here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using DradaLix.Platform.Crypto.Execution;
using DradaLix.Platform.Crypto.Models.AccountInformation;
using DradaLix.Platform.Equity.Execution;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.AccountInformation;
using DradaLix.Platform.Futures.Execution;
using DradaLix.Platform.Models.UserInformation;
using DradaLix.Platform.Unified.Execution;

using Platform.Models;
using Platform.Shared.Constants;
using Platform.Shared.Enums;
using Platform.Shared.Managers;
using Platform.Shared.Messages;
using Platform.Shared.Models.ViewModels;
using Platform.ViewModels.Chart.Services;
using Platform.ViewModels.Chart.ViewModels;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using Platform.ViewModels.ViewModels.AccountInfo.AccountSummary.Extended;
using Platform.ViewModels.ViewModels.AccountInfo.RiskInfo;
using Platform.ViewModels.ViewModels.Base;
using Platform.ViewModels.ViewModels.Execution.Activity;
using Platform.ViewModels.ViewModels.Execution.Locate;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryPlusView;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto.OrderEntryView;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.OrderEntryView;
using Platform.ViewModels.ViewModels.Execution.Orders;
using Platform.ViewModels.ViewModels.Execution.Pendings;
using Platform.ViewModels.ViewModels.Execution.Positions;
using Platform.ViewModels.ViewModels.Execution.RiskPerSymbol;
using Platform.ViewModels.ViewModels.Execution.Trades;
using Platform.ViewModels.ViewModels.Market.Crypto.AdvancedOrderBook;
using Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView;
using Platform.ViewModels.ViewModels.Market.Crypto.OrderBook;
using Platform.ViewModels.ViewModels.Market.Crypto.TimeAndSale;
using Platform.ViewModels.ViewModels.Market.Equity.BoardView;
using Platform.ViewModels.ViewModels.Market.Equity.FundamentalData;
using Platform.ViewModels.ViewModels.Market.Equity.Level2;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Equity;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Futures;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Equity;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Futures;
using Platform.ViewModels.ViewModels.Management.Exposure;
using Platform.ViewModels.ViewModels.Management.UserManagement;
using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default;
using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Plus;
using Platform.ViewModels.ViewModels.Utility.Chat;
using Platform.ViewModels.ViewModels.Utility.News;
using Platform.ViewModels.ViewModels.Utility.StatusBar;
using Platform.ViewModels.ViewModels.Utility.Tickers;
using Platform.ViewModels.ViewModels.Utility.Time;
using Platform.ViewModels.ViewModels.Utility.WatchList;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.Shell
{
    /// <summary>
    /// The main window's view model. A widget's view is taken from the program's container by the
    /// widget's name and market; its view model gets the panel's id, by which the layout keeps its
    /// settings.
    /// </summary>
    [Export(typeof(IShellViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ShellViewModel : ReactiveObject, IShellViewModel
    {
        #region Fields

        /// <summary>
        /// The view of each widget the shell opens (the menu's and the stock layouts'), by its name
        /// and the market of its panel.
        /// </summary>
        private static readonly IReadOnlyDictionary<(ViewsNames, TradingType), Func<object>> WidgetViews =
            new Dictionary<(ViewsNames, TradingType), Func<object>>
            {
                // Each entry is a method group, so the container is asked for the view only when
                // the entry is invoked, not when the table is built. The key is the pair, so
                // BoardView maps to different views for Equity and Crypto. The initializer uses
                // the indexer, so a repeated pair would replace the earlier entry instead of
                // throwing.
                [(ViewsNames.Level1, TradingType.Equity)] = GetView<ILevel1ViewModel>,
                [(ViewsNames.Chart, TradingType.Equity)] = GetView<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>,
                [(ViewsNames.AlertsManagerView, TradingType.Equity)] = GetView<AlertManagerViewModel<EquityChartAlertService, double>>,
                [(ViewsNames.Level2, TradingType.Equity)] = GetView<ILevel2ViewModel>,
                [(ViewsNames.TimeAndSale, TradingType.Equity)] = GetView<ITimeAndSaleViewModel>,
                [(ViewsNames.TimeAndSalePlus, TradingType.Equity)] = GetView<ITimeAndSalePlusViewModel>,
                [(ViewsNames.LocateOrders, TradingType.Equity)] = GetView<ILocateOrdersViewModel>,
                [(ViewsNames.BoardView, TradingType.Equity)] = GetView<IBoardViewModel>,
                [(ViewsNames.FundamentalData, TradingType.Equity)] = GetView<IFundamentalDataViewModel>,
                [(ViewsNames.OrderExecutions, TradingType.Equity)] = GetView<EquityOrdersViewModel>,
                [(ViewsNames.Pendings, TradingType.Equity)] = GetView<IPendingsViewModel>,
                [(ViewsNames.Positions, TradingType.Equity)] = GetView<EquityPositionsViewModel>,
                [(ViewsNames.Trades, TradingType.Equity)] = GetView<EquityTradesViewModel>,
                [(ViewsNames.Activity, TradingType.Equity)] = GetView<ActivityViewModel<EquityActivityService>>,
                [(ViewsNames.AccountSummary, TradingType.Equity)] = GetView<AccountSummaryViewModel<EquityAccountInfoRecordModel>>,
                [(ViewsNames.RiskInfo, TradingType.Equity)] = GetView<EquityRiskInfoViewModel>,
                [(ViewsNames.AdminPanel, TradingType.Equity)] = GetView<IAdminPanelViewModel>,
                [(ViewsNames.RiskPerSymbol, TradingType.Equity)] = GetView<EquityRiskPerSymbolViewModel>,
                [(ViewsNames.UserManagement, TradingType.Equity)] = GetView<IUserManagementViewModel>,
                [(ViewsNames.AccountLinking, TradingType.Equity)] = GetView<IAccountLinkingViewModel>,
                [(ViewsNames.CryptoChart, TradingType.Crypto)] = GetView<ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>>,
                [(ViewsNames.CryptoAlertsManagerView, TradingType.Crypto)] = GetView<AlertManagerViewModel<CryptoChartAlertService, decimal>>,
                [(ViewsNames.CryptoOrderEntry, TradingType.Crypto)] = GetView<ICryptoOrderEntryViewModel>,
                [(ViewsNames.CryptoOrderEntryPlus, TradingType.Crypto)] = GetView<ICryptoOrderEntryPlusViewModel>,
                [(ViewsNames.CryptoAdvancedOrderBook, TradingType.Crypto)] = GetView<ICryptoAdvancedOrderBookViewModel>,
                [(ViewsNames.CryptoTimeSales, TradingType.Crypto)] = GetView<ICryptoTimeAndSaleViewModel>,
                [(ViewsNames.CryptoOrderBook, TradingType.Crypto)] = GetView<ICryptoOrderBookViewModel>,
                [(ViewsNames.BoardView, TradingType.Crypto)] = GetView<ICryptoBoardViewModel>,
                [(ViewsNames.CryptoOrders, TradingType.Crypto)] = GetView<CryptoOrdersViewModel>,
                [(ViewsNames.CryptoPendings, TradingType.Crypto)] = GetView<ICryptoPendingsViewModel>,
                [(ViewsNames.CryptoPositions, TradingType.Crypto)] = GetView<CryptoPositionsViewModel>,
                [(ViewsNames.CryptoTrades, TradingType.Crypto)] = GetView<CryptoTradesViewModel>,
                [(ViewsNames.CryptoActivity, TradingType.Crypto)] = GetView<ActivityViewModel<CryptoActivityService>>,
                [(ViewsNames.CryptoAccountSummary, TradingType.Crypto)] = GetView<AccountSummaryViewModel<CryptoAccountInfoRecordModel>>,
                [(ViewsNames.CryptoRiskInfo, TradingType.Crypto)] = GetView<CryptoRiskInfoViewModel>,
                [(ViewsNames.CryptoAdminPanel, TradingType.Crypto)] = GetView<ICryptoAdminPanelViewModel>,
                [(ViewsNames.CryptoAccountLinking, TradingType.Crypto)] = GetView<ICryptoAccountLinkingViewModel>,
                [(ViewsNames.FuturesAdminPanel, TradingType.Futures)] = GetView<IFuturesAdminPanelViewModel>,
                [(ViewsNames.FuturesAccountLinking, TradingType.Futures)] = GetView<IFuturesAccountLinkingViewModel>,
                [(ViewsNames.NewsViewer, TradingType.Utility)] = GetView<INewsViewModel>,
                [(ViewsNames.WatchList, TradingType.Utility)] = GetView<IWatchListViewModel>,
                [(ViewsNames.CryptoTickers, TradingType.Utility)] = GetView<ITickersViewModel>,
                [(ViewsNames.Chat, TradingType.Utility)] = GetView<IChatViewModel>,
                [(ViewsNames.UnifiedOrders, TradingType.Utility)] = GetView<IUnifiedOrdersViewModel>,
                [(ViewsNames.UnifiedPendings, TradingType.Utility)] = GetView<IUnifiedPendingsViewModel>,
                [(ViewsNames.UnifiedPositions, TradingType.Utility)] = GetView<IUnifiedPositionViewModel>,
                [(ViewsNames.UnifiedTrades, TradingType.Utility)] = GetView<IUnifiedTradesViewModel>,
                [(ViewsNames.UnifiedActivity, TradingType.Utility)] = GetView<ActivityViewModel<UnifiedActivityService>>,
                [(ViewsNames.Exposure, TradingType.Utility)] = GetView<IExposureViewModel>,
                // The market time widget: ViewSizeHelper gives Etf the time widget's size.
                [(ViewsNames.Etf, TradingType.Utility)] = GetView<ITimeViewModel>
            };

        #endregion

        #region Constructors

        /// <summary>
        /// Settings starts as a fresh model and has a public setter, so it can be replaced later.
        /// Every id and per-widget setting below is read through whatever Settings holds at the
        /// time.
        /// </summary>
        [ImportingConstructor]
        public ShellViewModel(IStatusBarViewModel statusBarViewModel,
                              EquityPositionService equityPositionService,
                              CryptoPositionService cryptoPositionService,
                              FuturesPositionService futuresPositionService,
                              AccountService accountService)
        {
            StatusBarViewModel = statusBarViewModel;
            EquityPositionService = equityPositionService;
            CryptoPositionService = cryptoPositionService;
            FuturesPositionService = futuresPositionService;
            AccountService = accountService;

            Settings = new Platform2SettingsModel();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by OpenChangePassword with the current user.
        /// </summary>
        public event Action<UserInfoRecordModel> OpenChangePasswordView;

        /// <summary>
        /// Raised by AddView with the widget's name, view, new id and market once the id is
        /// recorded.
        /// </summary>
        public event CreateAddViewHandler CreateAddView;

        public event Action ShowSymbolInput;

        #endregion

        #region Properties

        public Platform2SettingsModel Settings { get; set; }

        /// <summary>
        /// The widget whose symbol SubscribeOnSymbol changes, and the sender named in the messages
        /// of SubscribeOnChangeSymbolInUnifide.
        /// </summary>
        [Reactive]
        public IViewModelBase SelectedViewModel { get; set; }

        /// <summary>
        /// Symbol text entered in the shell. Blank or whitespace text is never applied.
        /// </summary>
        [Reactive]
        public string SymbolValue { get; set; }

        [Reactive]
        public bool IsLayoutLoaded { get; set; }

        public IStatusBarViewModel StatusBarViewModel { get; }

        /// <summary>
        /// The view models of the open widgets.
        /// </summary>
        private List<IViewModelBase> ViewModels { get; } = new List<IViewModelBase>();

        /// <summary>
        /// The three position services are read only by CheckOpenPositions.
        /// </summary>
        private EquityPositionService EquityPositionService { get; }

        private CryptoPositionService CryptoPositionService { get; }

        private FuturesPositionService FuturesPositionService { get; }

        /// <summary>
        /// Source of the user for OpenChangePassword.
        /// </summary>
        private AccountService AccountService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The smallest id no open widget holds, so a closed widget's id is taken again.
        /// </summary>
        public void AddView(ViewsNames viewName, TradingType tradingType)
        {
            // This is the live list from settings, so the Add below changes it in place.
            var usedIds = Settings.PlatformViewsSettings.UsedIds;
            // Walks 1, 2, 3 and stops at the first id not in use. With ids 1, 2 and 4 taken, the
            // new widget gets 3. Range is lazy, so only the candidates up to the first free one
            // are tested.
            var id = Enumerable.Range(1, int.MaxValue).First(freeId => !usedIds.Contains(freeId));

            var view = GetLayoutContent(viewName, tradingType, id);
            // No view for this name and market: nothing is recorded, so the id stays free.
            if (view == null)
            {
                return;
            }

            // The id is recorded before the event is raised, so a handler that opens another
            // widget receives a different id.
            usedIds.Add(id);
            CreateAddView?.Invoke(viewName, view, id, tradingType);
        }

        public object GetLayoutContent(ViewsNames viewName, TradingType tradingType, int id)
        {
            // An unknown name and market pair gives null, which AddView treats as nothing to open.
            if (!WidgetViews.TryGetValue((viewName, tradingType), out var createView))
            {
                return null;
            }

            var view = createView();
            // Only a view that is an IViewFor whose view model is an IViewModelBase gets the id.
            // Any other view is still returned, without an id.
            if ((view as IViewFor)?.ViewModel is IViewModelBase viewModel)
            {
                viewModel.Id = id;
            }

            return view;
        }

        /// <summary>
        /// A widget whose view holds no platform view model is not kept.
        /// </summary>
        public void AddViewModel(IViewModelBase viewModel)
        {
            // Null is ignored, so a view without a platform view model leaves both the list and
            // the ids unchanged.
            if (viewModel == null)
            {
                return;
            }

            ViewModels.Add(viewModel);

            // Registers ids that did not come through AddView, so AddView will not hand them out
            // again. The check keeps an id that AddView already recorded from being listed twice.
            if (!Settings.PlatformViewsSettings.UsedIds.Contains(viewModel.Id))
            {
                Settings.PlatformViewsSettings.UsedIds.Add(viewModel.Id);
            }
        }

        public void RemoveViewModel(IViewModelBase viewModel)
        {
            // Removes the first matching entry only. The widget's id stays in UsedIds until
            // UpdateSettingsData rebuilds the list, so AddView does not reuse it before then.
            ViewModels.Remove(viewModel);
        }

        public void SubscribeOnSymbol(TradingType tradingType)
        {
            // Applies only when the selected widget can change symbol, belongs to the requested
            // market and the symbol is not blank. Otherwise nothing happens.
            if (SelectedViewModel is IViewModelSubscribable widget && widget.TradingType == tradingType && !string.IsNullOrWhiteSpace(SymbolValue))
            {
                widget.ChangeSymbol(SymbolValue);
            }
        }

        /// <summary>
        /// The message carries no link slot, so the widgets linked to focus take the symbol, and
        /// the selected widget, its sender, ignores it.
        /// </summary>
        public void SubscribeOnChangeSymbolInUnifide(TradingType tradingType, string symbol)
        {
            // Futures and Utility send nothing.
            switch (tradingType)
            {
                case TradingType.Equity:
                    MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(symbol, 0, SelectedViewModel));
                    break;
                case TradingType.Crypto:
                    // The crypto message also needs an exchange. It is the selected widget's
                    // current one, or empty when that widget cannot change symbol or its stock has
                    // no exchange.
                    var exchange = (SelectedViewModel as IViewModelSubscribable)?.Stock.Exchange ?? string.Empty;
                    MessageBus.Current.SendMessage(new CryptoViewSymbolUpdateMessage(symbol, exchange, 0, SelectedViewModel));
                    break;
            }
        }

        public void UpdatePlatformData()
        {
            var viewsSettings = Settings.PlatformViewsSettings.ViewsSettings;

            // Only widgets that implement IWidgetViewModel receive settings. Other tracked view
            // models are skipped.
            foreach (var widget in ViewModels.OfType<IWidgetViewModel>())
            {
                // Widgets with no saved entry for their id keep their current settings.
                if (viewsSettings.TryGetValue(widget.Id, out var settings))
                {
                    widget.ImportSettings(settings);
                }
            }
        }

        public void UpdateSettingsData()
        {
            var usedIds = Settings.PlatformViewsSettings.UsedIds;

            // Rebuilds the list from the open view models and drops the ids of closed widgets.
            // With widgets 1 and 3 open, the list becomes [1, 3] and the next AddView gets 2.
            // Distinct keeps a view model added twice from listing its id twice.
            usedIds.Clear();
            usedIds.AddRange(ViewModels.Select(viewModel => viewModel.Id).Distinct());
        }

        public void ExportSettings()
        {
            foreach (var widget in ViewModels.OfType<IWidgetViewModel>())
            {
                // Overwrites each open widget's entry by id. Entries for ids that are no longer
                // open are left in the dictionary.
                Settings.PlatformViewsSettings.ViewsSettings[widget.Id] = widget.ExportSettings();
            }
        }

        public bool CheckOpenPositions()
        {
            // Any nonzero quantity counts, long or short, in any of the three markets. Any stops
            // at the first match.
            return EquityPositionService.Records.Items.Any(position => position.Shares != 0) ||
                   CryptoPositionService.Records.Items.Any(position => position.Shares != 0) ||
                   FuturesPositionService.Records.Items.Any(position => position.Shares != 0);
        }

        public void OpenChangePassword()
        {
            // CurrentUser is passed as is, even when it is null.
            OpenChangePasswordView?.Invoke(AccountService.CurrentUser);
        }

        /// <summary>
        /// The widgets are closed and disposed by the view before.
        /// </summary>
        public void Dispose()
        {
            // Only forgets the tracked view models. It neither disposes them nor touches UsedIds.
            ViewModels.Clear();
        }

        private static object GetView<TViewModel>()
            where TViewModel : class
        {
            // GetExportedValue throws unless the container holds exactly one export of the view
            // type, so an entry whose view is not exported fails when it is opened, not at
            // startup.
            return CompositionContainerManager.Instance.GetExportedValue<IViewFor<TViewModel>>();
        }

        #endregion
    }
}
