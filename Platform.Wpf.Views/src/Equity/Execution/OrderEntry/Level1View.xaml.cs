/*
 * A WPF code-behind for a level 1 order-entry panel, exported through MEF as the view for
 * OrderEntryView.ILevel1ViewModel, with a new instance for each import. The constructor sets up
 * routed hotkey commands, localization and custom-hotkey registration, makes the view model the
 * DataContext, and hooks its events. It also listens on the ReactiveUI message bus for the docking
 * LayoutPanel that hosts this view, so the caption can be set. Hotkeys either edit the view
 * model's order Entry (type, price, stop price, shares) or pass the current symbol to
 * HotKeyExecutionService. Panel visibility and Buy/Sell column order are toggled here and mirrored
 * in the view-model settings. Any IsEnabled change undoes each registration the constructor made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Shared;
using Platform.Documents.Market;
using Platform.Interfaces.View;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.Shared.Extensions;
using Platform.Shared.Helpers;
using Platform.Shared.Models;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Models;
using Platform.Wpf.Shared.HotKeys.Service;
using ReactiveUI;
using Platform.ViewModels.ViewModels.Level2;
using Platform.ViewModels.ViewModels.Level2.Crypto;
using Platform.ViewModels.ViewModels.Level2.Forex;
using Platform.ViewModels.ViewModels.Level2.Futures;
using Platform.ViewModels.ViewModels.Level2.Unified;
using DradaLix.Platform.Equity.Models.Level2;
using DradaLix.Platform.Models.Forex.Level2;
using DradaLix.Platform.Crypto.Models.Level2;
using Platform.ViewModels.Models.Level2;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Forex;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Crypto;
using DradaLix.Shared.Level2Data;
using DradaLix.Platform.Equity.Models.Level2.Orders;
using DradaLix.Platform.Models.Forex.Level2.Orders;
using Platform.ViewModels.ViewModels.Execution.OrderEntry.Futures;
using Platform.ViewModels.ViewModels.Level1;
using Platform.Wpf.Utilities.Helpers;
using OrderEntryView = Platform.ViewModels.ViewModels.Execution.OrderEntry.Equity.OrderEntryView;

namespace Platform.Wpf.Views.Equity.Execution.OrderEntry
{
    [Export(typeof(IViewFor<OrderEntryView.ILevel1ViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class Level1View : IViewFor<OrderEntryView.ILevel1ViewModel>, ILocalizable, ICustomHotKeySupportable
    {
        /// <summary>
        /// Also the DataContext, so XAML bindings and every handler here read the same Entry,
        /// Level1Data and Settings.
        /// </summary>
        public OrderEntryView.ILevel1ViewModel ViewModel { get; set; }
        /// <summary>
        /// Runs platform and custom trading hotkeys, always with ViewModel.Stock.Symbol as the
        /// instrument.
        /// </summary>
        public HotKeyExecutionService HotKeyExecutionService { get; }

        /// <summary>
        /// Null until the message bus delivers the docking panel whose Content is this view;
        /// UpdateTitle does nothing before then.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        /// <summary>
        /// Holds the message-bus subscription so the teardown in OnIsEnabledChanged can end it with
        /// one Dispose call.
        /// </summary>
        private IDisposable Subscriptions { get; }

        [ImportingConstructor]
        public Level1View(OrderEntryView.ILevel1ViewModel viewModel, HotKeyExecutionService hotKeyExecutionService)
        {
            // Must run first, because it creates the named elements (BuyButton, SellButton,
            // Level1DataPanel, AdvancedOrderEntryView) that the handlers use.
            InitializeComponent();
            InitializeHotKeys();
            LocalizationManager.Instance.Register(this);
            HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);

            // Assigned before DataContext and SubscribeViewModelEvents, which both dereference it.
            ViewModel = viewModel;
            HotKeyExecutionService = hotKeyExecutionService;

            DataContext = ViewModel;
            MouseDown += OnMouseDown;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();

            // Every LayoutPanel published on the bus reaches this handler, so the checks below
            // keep only the one hosting this view.
            var layoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel is null)
                    {
                        return;
                    }

                    // A panel hosting another view is ignored, so this view's caption is never
                    // written onto a different panel.
                    if (!object.Equals(panel.Content, this))
                    {
                        return;
                    }

                    LayoutPanel = panel;

                    // The caption is set as soon as the hosting panel is known, rather than
                    // waiting for the next UpdateTitle event or Localize call.
                    UpdateTitle();
                });

            Subscriptions = new System.Reactive.Disposables.CompositeDisposable
            {
                layoutPanelSubscription
            };
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A non-null value of another type throws InvalidCastException here; null is stored as
            // null.
            set => ViewModel = (OrderEntryView.ILevel1ViewModel)value;
        }

        /// <summary>
        /// Binds each routed command to a handler on this view. Because routed commands travel up
        /// from the focused element, these fire only while focus is inside the view.
        /// </summary>
        private void InitializeHotKeys()
        {
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreasePriceTier1,
                IncreasePrice));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreasePriceTier1,
                DecreasePrice));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryIncreaseSharesTier1,
                IncreaseShares));
            CommandBindings.Add(new CommandBinding(PlatformCommands.OrderEntryDecreaseSharesTier1,
                DecreaseShares));
            // The Level2Set commands only prepare the entry form (focus, order type, prices). The
            // commands from MarketBuy onward hand the action to HotKeyExecutionService.
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyMarket,
                (sender, args) => { SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.Market); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellMarket,
                (sender, args) => { SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.Market); }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyLimit, (sender, args) =>
            {
                SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.Limit);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellLimit, (sender, args) =>
            {
                SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.Limit);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyStop, (sender, args) =>
            {
                SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.Stop);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellStop, (sender, args) =>
            {
                SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.Stop);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetBuyStopLimit, (sender, args) =>
            {
                SetButtonFocus(EquityOrderSide.Buy, EquityOrderType.StopLimit);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.Level2SetSellStopLimit, (sender, args) =>
            {
                SetButtonFocus(EquityOrderSide.Sell, EquityOrderType.StopLimit);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketBuy, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.MarketBuy);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketSell, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.MarketSell);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitBuy, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.LimitBuy);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitSell, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.LimitSell);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopBuy, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.StopBuy);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopSell, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.StopSell);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitBuy, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.StopLimitBuy);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitSell, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.StopLimitSell);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositions, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingOrders, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositionAndCancelPendingOrders, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionAndCancelPendingOrders);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelFirstPendingOrder, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder);
            }));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelLastPendingOrder, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder);
            }));
        }

        /// <summary>
        /// Buy seeds prices from the BBO bid, while Sell or SellShort seeds them from the BBO ask.
        /// For example, Buy Limit with a bid of 25.40 sets Price to 25.40. Sell StopLimit with an
        /// ask of 25.45 sets both Price and StopPrice to 25.45. Market sets only OrderType. Any
        /// other side changes nothing.
        /// </summary>
        private void SetButtonFocus(EquityOrderSide orderSide, EquityOrderType orderType)
        {
            if (orderSide == EquityOrderSide.Buy)
            {
                BuyButton.Focus();
                // The order type is set before the prices, so the price fields are filled for the
                // type that is now active.
                ViewModel.OrderEntryOrderExecutionComponent.Entry.OrderType = orderType;

                if (orderType == EquityOrderType.Limit)
                {
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.Price = ViewModel.Level1Data.BboBidPrice;
                }
                if (orderType == EquityOrderType.Stop)
                {
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.StopPrice = ViewModel.Level1Data.BboBidPrice;
                }
                if (orderType == EquityOrderType.StopLimit)
                {
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.Price = ViewModel.Level1Data.BboBidPrice;
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.StopPrice = ViewModel.Level1Data.BboBidPrice;
                }
                // Returning here keeps a Buy call from reaching the Sell branch below.
                return;
            }
            if (orderSide == EquityOrderSide.Sell || orderSide == EquityOrderSide.SellShort)
            {
                SellButton.Focus();
                ViewModel.OrderEntryOrderExecutionComponent.Entry.OrderType = orderType;

                if (orderType == EquityOrderType.Limit)
                {
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.Price = ViewModel.Level1Data.BboAskPrice;
                }
                if (orderType == EquityOrderType.Stop)
                {
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.StopPrice = ViewModel.Level1Data.BboAskPrice;
                }
                if (orderType == EquityOrderType.StopLimit)
                {
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.Price = ViewModel.Level1Data.BboAskPrice;
                    ViewModel.OrderEntryOrderExecutionComponent.Entry.StopPrice = ViewModel.Level1Data.BboAskPrice;
                }
            }
        }

        /// <summary>
        /// For each custom hotkey, the callback below runs the key with the current symbol. When
        /// UseSetUpSize is false, it first overwrites the parameters' Size with the shares in the
        /// entry form. For example, 300 shares in the form become Size 300.
        /// </summary>
        public void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
        {
            this.UpdateCustomHotKeys(customHotKeys, (parameters, showView) =>
            {
                if (!parameters.UseSetUpSize)
                {
                    parameters.Size = ViewModel.OrderEntryOrderExecutionComponent.Entry.Shares;
                }
                // The parameters object is changed in place before it is passed on, so the service
                // receives the form's share count.
                HotKeyExecutionService.ExecuteCustomHotKey(parameters, ViewModel.Stock.Symbol, showView);
            });
        }

        /// <summary>
        /// All platform trading hotkeys route through this method with the same trading type and
        /// the symbol currently shown.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(TradingType.SUPPORTED_BY_PLATFORM, commandId, ViewModel.Stock.Symbol);
        }

        /// <summary>
        /// Steps the active price by 0.01. For example, a Limit Price of 10.00 becomes 10.01. For
        /// Stop only StopPrice moves. Market and StopLimit orders are left unchanged.
        /// </summary>
        private void IncreasePrice(object sender, ExecutedRoutedEventArgs e)
        {
            var orderType = ViewModel.OrderEntryOrderExecutionComponent.Entry.OrderType;

            if (orderType == EquityOrderType.Limit)
            {
                var entry = ViewModel.OrderEntryOrderExecutionComponent.Entry;
                // Double arithmetic, so repeated steps can collect small binary rounding in the
                // stored value.
                entry.Price = entry.Price + 0.01;
            }
            if (orderType == EquityOrderType.Stop)
            {
                var entry = ViewModel.OrderEntryOrderExecutionComponent.Entry;
                entry.StopPrice = entry.StopPrice + 0.01;
            }
        }

        /// <summary>
        /// Mirror of IncreasePrice: a Limit Price of 10.00 becomes 9.99, and StopLimit or Market
        /// orders are not touched.
        /// </summary>
        private void DecreasePrice(object sender, ExecutedRoutedEventArgs e)
        {
            var orderType = ViewModel.OrderEntryOrderExecutionComponent.Entry.OrderType;

            if (orderType == EquityOrderType.Limit)
            {
                var entry = ViewModel.OrderEntryOrderExecutionComponent.Entry;
                entry.Price = entry.Price - 0.01;
            }
            if (orderType == EquityOrderType.Stop)
            {
                var entry = ViewModel.OrderEntryOrderExecutionComponent.Entry;
                entry.StopPrice = entry.StopPrice - 0.01;
            }
        }

        /// <summary>
        /// Adds one 100-share step. For example, 200 shares become 300.
        /// </summary>
        private void IncreaseShares(object sender, ExecutedRoutedEventArgs e)
        {
            var entry = ViewModel.OrderEntryOrderExecutionComponent.Entry;
            entry.Shares += 100;
        }

        private void DecreaseShares(object sender, ExecutedRoutedEventArgs e)
        {
            var entry = ViewModel.OrderEntryOrderExecutionComponent.Entry;
            // Subtracts 100 with no lower bound in this method. For example, 100 becomes 0 and 50
            // becomes -50, unless the Entry setter limits it.
            entry.Shares -= 100;
        }
        


        /// <summary>
        /// Paired with UnsubscribeViewModelEvents. Both must list the same handlers, or the view
        /// model keeps references to this view after teardown.
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }


        private void UnsubscribeViewModelEvents()
        {
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void OnSettingsExport()
        {
        }

        /// <summary>
        /// Each step below toggles only when its flag differs from what is shown, so a second
        /// import into an already-loaded view keeps the layout the flags say.
        /// </summary>
        private void LoadPanelsStateFromSetings()
        {
            // Compares the saved flag with the panel's current visibility and calls the toggle
            // only when they differ.
            if (ViewModel.Settings.ShowLevel1Data != (Level1DataPanel.Visibility == Visibility.Visible))
            {
                ShowHideLevel1DataPanel();
            }

            // Buy right of Sell is swapped.
            if (ViewModel.Settings.IsBuySellSwapped != System.Windows.Controls.Grid.GetColumn(BuyButton) > System.Windows.Controls.Grid.GetColumn(SellButton))
            {
                // Reached when the saved flag and the current column order disagree. Swapping
                // flips the order, so the two then agree.
                SwapBuyAndSell();
            }

            if (ViewModel.Settings.ShowAdvancedOrderEntry != (AdvancedOrderEntryView.Visibility == Visibility.Visible))
            {
                ShowHideAdvancedOrderEntry();
            }
        }

        /// <summary>
        /// Reapplies the panel layout from the newly imported settings.
        /// </summary>
        private void OnSettingsImport()
        {
            LoadPanelsStateFromSetings();
        }


        /// <summary>
        /// Called by LocalizationManager after a language change, so the caption picks up the new
        /// resource text.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel is null)
            {
                return;
            }
            // The caption is the localized Level1 resource, a space, a colon, a space, then the
            // symbol. For example, symbol ABC gives "<resource> : ABC".
            LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.Level1} : {ViewModel.Stock.Symbol}";
        }

        /// <summary>
        /// Runs on any IsEnabled change, true or false, and undoes every registration the
        /// constructor made, including this handler. After the first change, hotkeys, localization
        /// and the bus subscription stay off for this instance.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CommandBindings.Clear();
            HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);

            LocalizationManager.Instance.Remove(this);
            // After disposal, later LayoutPanel messages are no longer received, so LayoutPanel
            // keeps its last value.
            Subscriptions.Dispose();
            MouseDown -= OnMouseDown;
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
        }

        /// <summary>
        /// Toggles the panel, then inverts the saved flag. The flag still matches the panel only if
        /// the two matched before the click.
        /// </summary>
        private void Level1OrderEntryMenuItemClick(object sender, RoutedEventArgs e)
        {
            ShowHideLevel1DataPanel();
            ViewModel.Settings.ShowLevel1Data = !ViewModel.Settings.ShowLevel1Data;
        }

        private void AdvancedOrderEntryMenuItemClick(object sender, RoutedEventArgs e)
        {
            ShowHideAdvancedOrderEntry();
            ViewModel.Settings.ShowAdvancedOrderEntry = !ViewModel.Settings.ShowAdvancedOrderEntry;
        }

        /// <summary>
        /// Same toggle-then-invert pairing as the panel menu items, applied to the Buy/Sell order.
        /// </summary>
        private void SwapBuySellClick(object sender, RoutedEventArgs e)
        {
            SwapBuyAndSell();
            ViewModel.Settings.IsBuySellSwapped = !ViewModel.Settings.IsBuySellSwapped;
        }

        /// <summary>
        /// Only Collapsed becomes Visible. Any other state, including Hidden, becomes Collapsed.
        /// Returns the resulting visibility.
        /// </summary>
        public Visibility ShowHideLevel1DataPanel()
        {
            Level1DataPanel.Visibility = Level1DataPanel.Visibility == Visibility.Collapsed
                ? Visibility.Visible
                : Visibility.Collapsed;

            return Level1DataPanel.Visibility;
        }

        /// <summary>
        /// Same rule as ShowHideLevel1DataPanel, applied to the advanced order-entry view.
        /// </summary>
        public Visibility ShowHideAdvancedOrderEntry()
        {
            AdvancedOrderEntryView.Visibility = AdvancedOrderEntryView.Visibility == Visibility.Collapsed
                ? Visibility.Visible
                : Visibility.Collapsed;

            return AdvancedOrderEntryView.Visibility;
        }

        /// <summary>
        /// Exchanges the two buttons' Grid columns. For example, Buy in column 0 and Sell in column
        /// 2 become Buy 2 and Sell 0. A second call restores the original order.
        /// </summary>
        public void SwapBuyAndSell()
        {
            int buyColumn = System.Windows.Controls.Grid.GetColumn(BuyButton);
            int sellColumn = System.Windows.Controls.Grid.GetColumn(SellButton);

            System.Windows.Controls.Grid.SetColumn(BuyButton, sellColumn);
            System.Windows.Controls.Grid.SetColumn(SellButton, buyColumn);

            // The advanced view swaps its own buttons too, so both areas show the same Buy/Sell
            // order.
            AdvancedOrderEntryView.SwapBuyAndSell();
        }

        private void OrderEntryViewOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The advanced view always gets a quarter of this view's height. For example, 400
            // gives 100.
            AdvancedOrderEntryView.Height = ActualHeight / 4;
        }

        /// <summary>
        /// Moves focus back to this view after a click, so the CommandBindings above keep receiving
        /// hotkeys.
        /// </summary>
        private void PlaceOrderButtonClick(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Same reason as PlaceOrderButtonClick: a click anywhere in the view gives it focus for
        /// hotkey routing.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Focus();
        }

        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The pattern match skips any sender that is not a MenuItem, so a null sender is also
            // ignored.
            if(!(sender is System.Windows.Controls.MenuItem item))
            {
                return;
            }
            // Passes the item's IsChecked state as read at click time.
            ViewModel.LinkToFocus(item.IsChecked);
        }
    }
}
