/*
 * Drives a Level 2 order book view for one stock, bound through MEF to an ILevel2ViewModel, which
 * pairs an ask grid and a bid grid with an embedded order entry control and many keyboard
 * commands. The constructor wires hotkey command bindings, localization and custom hotkey
 * registration, view-model events and a ReactiveUI message-bus subscription that finds the docking
 * LayoutPanel hosting the view so its caption can be written. Hotkeys and menu clicks mostly edit
 * one shared order entry object, ViewModel.Level2OrderExecutionComponent.Entry: its price, stop
 * price, shares, order type and destination route. Trading hotkeys go to HotKeyExecutionService
 * instead. Settings import and export move grid column layouts and the buy/sell swap and advanced
 * entry toggles between the controls and ViewModel.Settings, and a change of IsEnabled undoes the
 * wiring in one pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Platform;
using DevExpress.Xpf.Grid;
using DradaLix.Shared;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Models;
using Platform.Shared.Models.Grid;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Services;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;
using Platform.ViewModels.ViewModels.Market.Equity.Level2;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Models;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Views.Equity.Execution.OrderEntry;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Market.Level2
{
    [Export(typeof(IViewFor<ILevel2ViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class Level2View : UserControl, IViewFor<ILevel2ViewModel>, ILocalizable, ICustomHotKeySupportable
    {
        /// <summary>
        /// Docking panel that hosts this view; it stays null until the message bus delivers a
        /// LayoutPanel whose Content is this instance, and UpdateTitle does nothing while it is
        /// null.
        /// </summary>
        private LayoutPanel Panel { get; set; }

        /// <summary>
        /// Holds the message-bus subscription created in the constructor; it is disposed in
        /// OnIsEnabledChanged.
        /// </summary>
        private IDisposable Subscriptions { get; }

        /// <summary>
        /// Injected settings view; its view model is added as a component of ViewModel, and the
        /// view itself is cast to Level2SettingsView to show and dispose it, so the injected
        /// instance must be that type.
        /// </summary>
        private IViewFor<ILevel2SettingsViewModel> SettingsView { get; }

        /// <summary>
        /// Sends the orders behind trading and custom hotkeys, given either the stock symbol or the
        /// whole order entry.
        /// </summary>
        public HotKeyExecutionService HotKeyExecutionService { get; }

        /// <summary>
        /// Collects numpad digits into a share size; its SizeChanged event writes the result into
        /// the order entry.
        /// </summary>
        private NumpadInputManager NumpadInputManager { get; }

        public ILevel2ViewModel ViewModel { get; set; }

        /// <summary>
        /// Non-generic IViewFor access; the setter casts, so assigning an object that is not an
        /// ILevel2ViewModel throws.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ILevel2ViewModel) value;
        }

        /// <summary>
        /// Window bounds saved just before ReSizeWindow stretches a floating window to full height,
        /// used to put its Top and Height back on the next toggle.
        /// </summary>
        private Rect Size { get; set; }

        [ImportingConstructor]
        public Level2View(ILevel2ViewModel viewModel, IViewFor<ILevel2SettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService, NumpadInputManager numpadInputManager)
        {
            // InitializeComponent must run first because Level2OrderEntry, its buttons and the
            // grids are created by it; ViewModel must be assigned before the order entry, settings
            // component, numpad handler and event subscriptions, all of which dereference it.
            InitializeComponent();
            InitializeHotKeys();

            LocalizationManager.Instance.Register(this);
            HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);

            SettingsView = settingsView;

            HotKeyExecutionService = hotKeyExecutionService;
            NumpadInputManager = numpadInputManager;

            ViewModel = viewModel;

            DataContext = ViewModel;

            Level2OrderEntry.ViewModel = ViewModel.Level2OrderExecutionComponent;

            // The settings view model is attached as a component of the Level 2 view model; the as
            // cast yields null if it does not implement IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            // Both handlers are removed again in OnIsEnabledChanged.
            MouseDown += OnMouseDown;
            IsEnabledChanged += OnIsEnabledChanged;

            Level2OrderEntry.PlaceOrderButtonClick += Level2OrderEntryOnPlaceOrderButtonClick;

            // Each numpad-built size replaces the shares in the order entry rather than adding to
            // them.
            NumpadInputManager.SizeChanged += shares => ViewModel.Level2OrderExecutionComponent.Entry.Shares = shares;

            SubscribeViewModelEvents();

            // Only the published LayoutPanel whose Content is this view is kept, and the title is
            // written as soon as that panel is known, since any earlier UpdateTitle call returned
            // early.
            Subscriptions = new CompositeDisposable(
                MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
                {
                    if (!Equals(panel.Content, this))
                    {
                        return;
                    }

                    Panel = panel;

                    UpdateTitle();
                }));
        }

        /// <summary>
        /// Binds each hotkey routed command to a handler on this control. Tiered price and share
        /// commands pass their tier number 1 to 5, which indexes the global tier value tables; side
        /// and type commands preselect a button and an order type; trading commands go to
        /// HotKeyExecutionService; numpad commands feed one digit each to NumpadInputManager.
        /// </summary>
        private void InitializeHotKeys()
        {
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier1, (sender, args) => IncreasePrice(1)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier2, (sender, args) => IncreasePrice(2)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier3, (sender, args) => IncreasePrice(3)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier4, (sender, args) => IncreasePrice(4)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier5, (sender, args) => IncreasePrice(5)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier1, (sender, args) => DecreasePrice(1)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier2, (sender, args) => DecreasePrice(2)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier3, (sender, args) => DecreasePrice(3)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier4, (sender, args) => DecreasePrice(4)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier5, (sender, args) => DecreasePrice(5)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier1, (sender, args) => IncreaseShares(1)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier2, (sender, args) => IncreaseShares(2)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier3, (sender, args) => IncreaseShares(3)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier4, (sender, args) => IncreaseShares(4)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier5, (sender, args) => IncreaseShares(5)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier1, (sender, args) => DecreaseShares(1)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier2, (sender, args) => DecreaseShares(2)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier3, (sender, args) => DecreaseShares(3)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier4, (sender, args) => DecreaseShares(4)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier5, (sender, args) => DecreaseShares(5)));

            // These eight bindings only prepare the entry by focusing a side button and setting
            // type and price; they place no order.
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyMarket, (sender, args) => SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.Market)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellMarket, (sender, args) => SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.Market)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyLimit, (sender, args) => SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.Limit)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellLimit, (sender, args) => SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.Limit)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyStop, (sender, args) => SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.Stop)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellStop, (sender, args) => SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.Stop)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyStopLimit, (sender, args) => SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.StopLimit)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellStopLimit, (sender, args) => SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.StopLimit)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2IterateRoutes, (sender, args) => SetNextRoute()));


            // Trading commands act on the current stock through HotKeyExecutionService;
            // ExecuteTradingHotKey decides whether the symbol or the whole entry is sent.
            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.MarketBuy)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.MarketSell)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.LimitBuy)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.LimitSell)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopBuy)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopSell)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopLimitBuy)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopLimitSell)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.FastOrderEntryBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.FastOrderEntryBuy)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.FastOrderEntrySell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.FastOrderEntrySell)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositions, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingOrders, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositionAndCancelPendingOrders, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionAndCancelPendingOrders)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelFirstPendingOrder, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelLastPendingOrder, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder)));

            // Digits 0 to 9 go to NumpadInputManager, which reports the assembled size back
            // through SizeChanged.
            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad0, (sender, args) => NumpadInputManager.SetShares(0)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad1, (sender, args) => NumpadInputManager.SetShares(1)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad2, (sender, args) => NumpadInputManager.SetShares(2)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad3, (sender, args) => NumpadInputManager.SetShares(3)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad4, (sender, args) => NumpadInputManager.SetShares(4)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad5, (sender, args) => NumpadInputManager.SetShares(5)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad6, (sender, args) => NumpadInputManager.SetShares(6)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad7, (sender, args) => NumpadInputManager.SetShares(7)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad8, (sender, args) => NumpadInputManager.SetShares(8)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.NumPad9, (sender, args) => NumpadInputManager.SetShares(9)));

            CommandBindings.Add(new CommandBinding(PlatformCommands.ZoomWindow, (sender, args) =>ReSizeWindow()));
        }

        /// <summary>
        /// Toggles the active floating window between its own height and the full primary-screen
        /// height, only when ViewModel.Settings.CanResize is on. When the active window is not a
        /// FloatingPaneWindow, nothing changes.
        /// </summary>
        private void ReSizeWindow()
        {
            if (ViewModel.Settings.CanResize)
            {
                // SingleOrDefault picks the one active application window; more than one active
                // window would make it throw.
                var window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);

                if (window.GetType() == typeof(FloatingPaneWindow))
                {
                    var floatingPaneWindow = window as FloatingPaneWindow;
                    var maxHeight = SystemParameters.MaximizedPrimaryScreenHeight;

                    // A window at Top 0 with the maximized height counts as already stretched and
                    // is restored from Size; only Top and Height change in either direction, width
                    // and left edge stay. Example: bounds with Top 200 and Height 400 are saved,
                    // the window goes to Top 0 and full height, and the next zoom puts back 200
                    // and 400.
                    if (floatingPaneWindow.Top == 0 && floatingPaneWindow.Height == maxHeight)
                    {
                        floatingPaneWindow.Top = Size.Top;
                        floatingPaneWindow.Height = Size.Height;
                        return;
                    }

                    Size = floatingPaneWindow.Bounds;
                    floatingPaneWindow.Top = 0;
                    floatingPaneWindow.Height = maxHeight;
                }
            }
            
        }

        /// <summary>
        /// Moves focus to the Buy or Sell button and sets the order type, then prefills price
        /// fields from the first record of the matching side: bids for Buy, asks for Sell or
        /// SellShort. Limit sets Price, Stop sets StopPrice, StopLimit sets both to the same value
        /// and Market sets neither; for example a buy limit with a first bid of 10.25 sets Price to
        /// 10.25.
        /// </summary>
        private void SetButtonFocus(EquityOrderSide orderSide, EquityOrderType orderType)
        {
            if (orderSide == EquityOrderSide.Buy)
            {
                Level2OrderEntry.BuyButton.Focus();
                ViewModel.Level2OrderExecutionComponent.Entry.OrderType = orderType;

                // The order type is already changed when the bid side is empty; only the price
                // prefill is skipped, and BidRecords[0] is never read on an empty list.
                if (ViewModel.BidRecords.Count == 0)
                {
                    return;
                }

                if (orderType == EquityOrderType.Limit)
                {
                    ViewModel.Level2OrderExecutionComponent.Entry.Price = ViewModel.BidRecords[0].Price;
                }

                if (orderType == EquityOrderType.Stop)
                {
                    ViewModel.Level2OrderExecutionComponent.Entry.StopPrice = ViewModel.BidRecords[0].Price;
                }

                if (orderType == EquityOrderType.StopLimit)
                {
                    ViewModel.Level2OrderExecutionComponent.Entry.Price = ViewModel.BidRecords[0].Price;
                    ViewModel.Level2OrderExecutionComponent.Entry.StopPrice = ViewModel.BidRecords[0].Price;
                }
            }
            else if (orderSide == EquityOrderSide.Sell || orderSide == EquityOrderSide.SellShort)
            {
                Level2OrderEntry.SellButton.Focus();
                ViewModel.Level2OrderExecutionComponent.Entry.OrderType = orderType;

                // Same rule for the ask side: with no asks the type changes but prices stay as
                // they were.
                if (ViewModel.AskRecords.Count == 0)
                {
                    return;
                }

                if (orderType == EquityOrderType.Limit)
                {
                    ViewModel.Level2OrderExecutionComponent.Entry.Price = ViewModel.AskRecords[0].Price;
                }

                if (orderType == EquityOrderType.Stop)
                {
                    ViewModel.Level2OrderExecutionComponent.Entry.StopPrice = ViewModel.AskRecords[0].Price;
                }

                if (orderType == EquityOrderType.StopLimit)
                {
                    ViewModel.Level2OrderExecutionComponent.Entry.Price = ViewModel.AskRecords[0].Price;
                    ViewModel.Level2OrderExecutionComponent.Entry.StopPrice = ViewModel.AskRecords[0].Price;
                }
            }
        }

        /// <summary>
        /// UpdateCustomHotKeys binds each custom hotkey to the callback below. Each time the
        /// callback runs it copies the entry's current share count into the hotkey parameters as
        /// WidgetEntrySize, then executes the hotkey for the view model's stock symbol.
        /// </summary>
        public void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
        {
            this.UpdateCustomHotKeys(customHotKeys, (parameters, showView) =>
            {
                parameters.WidgetEntrySize = ViewModel.Level2OrderExecutionComponent.Entry.Shares;

                HotKeyExecutionService.ExecuteCustomHotKey(parameters, ViewModel.Stock.Symbol, showView);
            });
        }

        /// <summary>
        /// Fast order entry commands send the whole order entry with its type, prices, shares and
        /// route, while every other trading command sends only the stock symbol. The test is a
        /// numeric range over PlatformCommandId, so any id declared between FastOrderEntryBuy and
        /// FastOrderEntrySell also takes the first path.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            if (commandId >= PlatformCommandId.FastOrderEntryBuy && commandId <= PlatformCommandId.FastOrderEntrySell)
            {
                HotKeyExecutionService.ExecuteFastOrderHotKeyWithEntry(TradingType.Equity, commandId, ViewModel.Level2OrderExecutionComponent.Entry);
            }
            else
            {
                HotKeyExecutionService.ExecuteHotKey(TradingType.Equity, commandId, ViewModel.Stock.Symbol);
            }
        }

        /// <summary>
        /// Adds the tier's price step to Price for Limit orders or to StopPrice for Stop orders;
        /// Market and StopLimit entries are not changed. Example: a step of 0.05 on a limit entry
        /// at 10.00 gives 10.05.
        /// </summary>
        private void IncreasePrice(int tier)
        {
            var def = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersPriceValues[tier];

            var type = ViewModel.Level2OrderExecutionComponent.Entry.OrderType;

            if (type == EquityOrderType.Limit)
            {
                var entry = ViewModel.Level2OrderExecutionComponent.Entry;
                entry.Price = entry.Price + def;
            }

            if (type == EquityOrderType.Stop)
            {
                var entry = ViewModel.Level2OrderExecutionComponent.Entry;
                entry.StopPrice = entry.StopPrice + def;
            }
        }

        /// <summary>
        /// Subtracts the tier's price step from Price for Limit or StopPrice for Stop and leaves
        /// other order types alone. Example: a step of 0.10 on a stop entry at 5.00 gives a stop
        /// price of 4.90.
        /// </summary>
        private void DecreasePrice(int tier)
        {
            var def = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersPriceValues[tier];

            var type = ViewModel.Level2OrderExecutionComponent.Entry.OrderType;

            if (type == EquityOrderType.Limit)
            {
                var entry = ViewModel.Level2OrderExecutionComponent.Entry;
                entry.Price = entry.Price - def;
            }

            if (type == EquityOrderType.Stop)
            {
                var entry = ViewModel.Level2OrderExecutionComponent.Entry;
                entry.StopPrice = entry.StopPrice - def;
            }
        }

        /// <summary>
        /// Adds the tier's size step to the entry's shares, building on the current value unlike
        /// the numpad path; for example 100 shares plus a step of 50 gives 150.
        /// </summary>
        private void IncreaseShares(int tier)
        {
            var shares = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersSizeValues[tier];

            var entry = ViewModel.Level2OrderExecutionComponent.Entry;
            entry.Shares = entry.Shares + shares;
        }

        /// <summary>
        /// Subtracts the tier's size step from the shares; for example 150 shares minus a step of
        /// 100 gives 50.
        /// </summary>
        private void DecreaseShares(int tier)
        {
            var shares = GlobalSettingsManager.Instance.TradingSettings.CommandsTiersSizeValues[tier];

            var entry = ViewModel.Level2OrderExecutionComponent.Entry;
            entry.Shares = entry.Shares - shares;
        }

        /// <summary>
        /// Single clicks move keyboard focus into this view, so routed hotkey commands reach the
        /// bindings set up in InitializeHotKeys; clicks with a ClickCount above one return without
        /// refocusing.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                return;
            }

            Focus();
        }

        /// <summary>
        /// Puts focus back on the view after an order is placed from the embedded entry, so hotkeys
        /// keep reaching these bindings.
        /// </summary>
        private void Level2OrderEntryOnPlaceOrderButtonClick(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// ILocalizable hook; rebuilding the title picks up the Level2 resource text in the current
        /// language.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        /// <summary>
        /// Short share changes also rebuild the title, because the hard-to-borrow caption shows
        /// available and located share counts.
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            ViewModel.ShowSettings += ShowSettings;
            ViewModel.OnDispose += OnDispose;
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
            ViewModel.OnShortSharesChanged += UpdateTitle;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.OnDispose -= OnDispose;
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        /// <summary>
        /// The cast throws if the injected settings view is not a Level2SettingsView.
        /// </summary>
        private void ShowSettings()
        {
            ((Level2SettingsView) SettingsView).Show();
        }

        /// <summary>
        /// Export writes the current grid column layout into ViewModel.Settings so it travels with
        /// the exported settings.
        /// </summary>
        private void OnSettingsExport()
        {
            // Settings for columns
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Import first applies the saved swap and advanced entry state, then the column layouts;
        /// both read ViewModel.Settings, so the imported values must already be there.
        /// </summary>
        private void OnSettingsImport()
        {
            // Load saved state of different layouts
            LoadPanelsStateFromSettings();

            // Loading possibility of columns based on gridSettingsModel
            LoadGridColumnsFromSettings();
        }

        /// <summary>
        /// When the view model is disposed, the column layout is still written to settings, so the
        /// widget keeps its last column setup.
        /// </summary>
        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Builds the docking panel caption from the Level2 resource text and
        /// ViewModel.Settings.Stock, adding short availability for hard-to-borrow stocks. Caption
        /// is set through Dispatcher.Invoke, so a caller on another thread still writes it on the
        /// UI thread.
        /// </summary>
        private void UpdateTitle()
        {
            if (Panel == null)
            {
                return;
            }

            if (!ViewModel.IsCurrentStockHardToBorrow)
            {
                Dispatcher.Invoke(() =>
                {
                    // With resource text L2 and stock XYZ this yields "L2 : XYZ ", trailing space
                    // included.
                    Panel.Caption = string.Format("{0} {1}{2} ", Platform.Localization.Properties.Resources.Level2, ": ", ViewModel.Settings.Stock);
                });
                return;
            }
            Dispatcher.Invoke(() =>
            {
                // With L2, XYZ, 300 available and 200 located shares this yields "L2 : XYZ :  - :
                // 300/200", with the double spaces the format produces.
                Panel.Caption = string.Format("{0} {1}{2} {3} {4} {5} {6}/{7}",
                                              Platform.Localization.Properties.Resources.Level2,
                                              ": ",
                                              ViewModel.Settings.Stock,
                                              ": ",
                                              "-",
                                              ": ",
                                              ViewModel.ShortAvailableShares,
                                              ViewModel.ShortLocatedShares);
            });
        }

        /// <summary>
        /// Creates either grid settings object if it is missing before passing its column list and
        /// grid to GridHelper, so an import without saved grid settings still gets non-null
        /// settings objects.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.AskGridSettings == null)
            {
                ViewModel.Settings.AskGridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.AskGridSettings.Columns, AskGrid.Grid);

            if (ViewModel.Settings.BidGridSettings == null)
            {
                ViewModel.Settings.BidGridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.BidGridSettings.Columns, BidGrid.Grid);
        }

        /// <summary>
        /// Creates any missing column list and passes both lists with their grids to GridHelper; it
        /// expects AskGridSettings and BidGridSettings to exist already, as
        /// LoadGridColumnsFromSettings creates them.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.AskGridSettings.Columns == null)
            {
                ViewModel.Settings.AskGridSettings.Columns = new List<GridColumnSettingsModel>();
            }

            if (ViewModel.Settings.BidGridSettings.Columns == null)
            {
                ViewModel.Settings.BidGridSettings.Columns = new List<GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.BidGridSettings.Columns, BidGrid.Grid);
            GridHelper.SetGridColumns(ViewModel.Settings.AskGridSettings.Columns, AskGrid.Grid);
        }

        private void LoadPanelsStateFromSettings()
        {
            // SwapBuyAndSell and ShowHideAdvancedOrderEntry toggle, so each is called only when its
            // flag differs from what is shown (Buy right of Sell is swapped).
            if (ViewModel.Settings.IsBuySellSwapped != Grid.GetColumn(Level2OrderEntry.BuyButton) > Grid.GetColumn(Level2OrderEntry.SellButton))
            {
                Level2OrderEntry.SwapBuyAndSell();
            }

            if (ViewModel.Settings.ShowAdvancedOrderEntry != (Level2OrderEntry.AdvancedOrderEntryView.Visibility == Visibility.Visible))
            {
                ShowAdvancedOrderEntry();
            }
        }

        /// <summary>
        /// Cycles Entry.Destination through the routes marked IsSelected in
        /// ViewModel.Settings.RoutesToIterate, wrapping after the last. Example with selected
        /// routes A, B, C: destination B gives C, C gives A, and a destination not in the list
        /// gives an IndexOf of -1, so index + 1 picks A. With no selected routes nothing changes.
        /// </summary>
        private void SetNextRoute()
        {
            var routes = ViewModel.Settings.RoutesToIterate.Where(route => route.IsSelected).ToList();

            if (routes.Count == 0)
            {
                return;
            }

            var index = routes.IndexOf(routes.FirstOrDefault(x => x.Route == ViewModel.Level2OrderExecutionComponent.Entry.Destination));

            if (index == routes.Count - 1)
            {
                ViewModel.Level2OrderExecutionComponent.Entry.Destination = routes[0].Route;
            }
            else
            {
                ViewModel.Level2OrderExecutionComponent.Entry.Destination = routes[index + 1].Route;
            }
        }

        /// <summary>
        /// Tears down on the first change of IsEnabled in either direction. It disposes the
        /// message-bus subscription, unregisters from localization and custom hotkeys, clears
        /// command and input bindings so no hotkey reaches this view, removes event handlers and
        /// disposes the settings view. Because it detaches itself, it runs at most once per
        /// instance.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Subscriptions?.Dispose();

            LocalizationManager.Instance.Remove(this);

            HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);

            CommandBindings.Clear();

            InputBindings.Clear();

            MouseDown -= OnMouseDown;
            IsEnabledChanged -= OnIsEnabledChanged;

            Level2OrderEntry.PlaceOrderButtonClick -= Level2OrderEntryOnPlaceOrderButtonClick;

            UnsubscribeViewModelEvents();

            ((Level2SettingsView) SettingsView).Dispose();
        }

        /// <summary>
        /// Flips the price grouping flag in settings; the view takes no other action here.
        /// </summary>
        private void GroupByPriceClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Settings.IsGroupedByPrice = !ViewModel.Settings.IsGroupedByPrice;
        }

        /// <summary>
        /// Toggles the panel and flips the saved flag together, keeping them in step for the
        /// comparison in LoadPanelsStateFromSettings.
        /// </summary>
        private void ShowAdvancedOrderEntryClick(object sender, RoutedEventArgs e)
        {
            ShowAdvancedOrderEntry();
            ViewModel.Settings.ShowAdvancedOrderEntry = !ViewModel.Settings.ShowAdvancedOrderEntry;
        }

        private void ShowAdvancedOrderEntry()
        {
            Level2OrderEntry.ShowHideAdvancedOrderEntry();
        }

        /// <summary>
        /// Same pairing as ShowAdvancedOrderEntryClick: the control swap and the saved
        /// IsBuySellSwapped flag change together.
        /// </summary>
        private void SwapBuySellClick(object sender, RoutedEventArgs e)
        {
            Level2OrderEntry.SwapBuyAndSell();
            ViewModel.Settings.IsBuySellSwapped = !ViewModel.Settings.IsBuySellSwapped;
        }

        /// <summary>
        /// Opens the column chooser of both grids at once; the resulting layout is stored on export
        /// or dispose.
        /// </summary>
        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            AskGrid.ShowColumnChooser();
            BidGrid.ShowColumnChooser();
        }

        /// <summary>
        /// Passes the menu item's checked state to the view model; a sender that is not a MenuItem
        /// is ignored.
        /// </summary>
        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;

            if (item != null)
            {
                ViewModel.LinkToFocus(item.IsChecked);
            }
        }

        /// <summary>
        /// The checked state becomes Settings.CanResize, the switch ReSizeWindow checks before
        /// zooming.
        /// </summary>
        private void ResizeWiget_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;

            if (item != null)
            {
                ViewModel.Settings.CanResize = item.IsChecked;
            }
        }
    }
}
