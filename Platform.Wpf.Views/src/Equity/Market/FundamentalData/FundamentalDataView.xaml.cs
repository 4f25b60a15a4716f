/*
 * Shows fundamental data for one stock in a docked panel and wires it to trading hot keys. The
 * constructor adds routed command bindings that turn each standard trading command into an equity
 * order request for the view model's current stock symbol. It also registers with the hot-key and
 * localization managers. The panel caption is set once a MessageBus LayoutPanel carrying this
 * control arrives, and again when the view model raises UpdateTitle or the language changes. On
 * Loaded, a KeyUp handler is moved onto the host window for symbol typing. The first IsEnabled
 * change runs Dispose, which undoes the registrations and subscriptions and disposes the settings
 * view.
 */
using Platform.ViewModels.ViewModels.Market.Equity.FundamentalData;
using Platform.Wpf.Shared.Controls.Utility;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Shared.Layout;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Resources = Platform.Localization.Properties.Resources;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Models;
using Platform.Shared.Models.ViewModels;
using Platform.Wpf.Shared.HotKeys.Models;

namespace Platform.Wpf.Views.Equity.Market.FundamentalData
{
    [Export(typeof(IViewFor<IFundamentalDataViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FundamentalDataView : UserControl, IViewFor<IFundamentalDataViewModel>, ILocalizable, ICustomHotKeySupportable
    {
        #region Properties
        /// <summary>
        /// Set only in the constructor, so Dispose can call it without a null check.
        /// </summary>
        private IDisposable Subscriptions { get; }
        /// <summary>
        /// Must be a FundamentalDataSettingsView at run time, because ShowSettings and Dispose cast
        /// to that class.
        /// </summary>
        private IViewFor<IFundamentalDataSettingsViewModel> SettingsView { get; }
        public HotKeyExecutionService HotKeyExecutionService { get; }
        private LayoutPanel LayoutPanel { get; set; }
        /// <summary>
        /// Remembers the window that received the KeyUp handler so the same window can be detached
        /// later.
        /// </summary>
        private Window HostWindow { get; set; }

        public IFundamentalDataViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (IFundamentalDataViewModel)value; }
        #endregion Properties

        #region Constructor
        [ImportingConstructor]
        public FundamentalDataView(IFundamentalDataViewModel viewModel,
            IViewFor<IFundamentalDataSettingsViewModel> settingsView,
            HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();
            // Command bindings are added before registering with the HotKeyManager, so the
            // standard trading commands already exist when custom keys are applied.
            InitializeHotKeys();
            HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Register(this);
            
            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;

            ViewModel = viewModel;
            
            DataContext = ViewModel;

            // The as-cast passes the settings view model as an IComponent, or null if it does not
            // implement that interface.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);
            
            Loaded += FundamentalDataView_Loaded;
            IsEnabledChanged += OnIsEnabledChanged;
            
            // Needs ViewModel assigned on the line above, because it attaches to the view model's
            // events.
            SubscribeViewModelEvents();

            var panelLazySubscription = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null)
                        return;

                    // The bus broadcasts every LayoutPanel, so only the panel hosting this control
                    // is kept.
                    if (!Equals(panel.Content, this))
                        return;

                    LayoutPanel = panel;
                    UpdateTitle();
                });
            
            Subscriptions = new CompositeDisposable(panelLazySubscription);
        }

        #endregion Constructor

        #region HotKeys
        /// <summary>
        /// Adds thirteen bindings, each mapping one routed trading command to ExecuteTradingHotKey
        /// with the matching PlatformCommandId. Commands with no binding here are not handled by
        /// this control.
        /// </summary>
        private void InitializeHotKeys()
        {
            CommandBindings.Add(new CommandBinding(
                PlatformCommands.MarketBuy,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.MarketBuy);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.MarketSell,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.MarketSell);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.LimitBuy,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.LimitBuy);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.LimitSell,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.LimitSell);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.StopBuy,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.StopBuy);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.StopSell,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.StopSell);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.StopLimitBuy,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.StopLimitBuy);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.StopLimitSell,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.StopLimitSell);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CloseAllPositions,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelAllPendingOrders,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CloseAllPositionAndCancelPendingOrders,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionAndCancelPendingOrders);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelFirstPendingOrder,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder);
                }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelLastPendingOrder,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder);
                }));
        }
        
        /// <summary>
        /// Each custom key reads ViewModel.Stock.Symbol when it fires, not when it is applied, so
        /// it follows later changes of stock.
        /// </summary>
        public void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
        {
            this.UpdateCustomHotKeys(customHotKeys, (parameters, showView) =>
            {
                HotKeyExecutionService.ExecuteCustomHotKey(parameters,
                    ViewModel.Stock.Symbol,
                    showView);
            });
        }

        /// <summary>
        /// The trading type is fixed to Equity, and the symbol is read from the view model at the
        /// moment the key is pressed.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(TradingType.Equity,
                commandId,
                ViewModel.Stock.Symbol);
        }
        #endregion

        #region Methods
        public void Localize()
        {
            UpdateTitle();
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.ShowSettings += ShowSettings;
            ViewModel.UpdateTitle += UpdateTitle;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.UpdateTitle -= UpdateTitle;
        }

        /// <summary>
        /// The cast is needed because Show is not part of IViewFor; Show blocks until the settings
        /// window closes.
        /// </summary>
        private void ShowSettings()
        {
            ((FundamentalDataSettingsView)SettingsView).Show();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;
            
            // The caption is the resource, a space, ": ", and the stock's string form. If the
            // resource reads "Fundamental Data" and the stock prints as "AAPL", the result is
            // "Fundamental Data : AAPL".
            LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.FundamentalData} {": "}{ViewModel.Stock}";
        }

        /// <summary>
        /// Reverses the constructor and Loaded work: bindings, manager registrations, the bus
        /// subscription, both control events, the window KeyUp handler and the view-model events.
        /// It then disposes the settings view.
        /// </summary>
        private void Dispose()
        {
            CommandBindings.Clear();
            InputBindings.Clear();
            HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Remove(this);

            Subscriptions.Dispose();

            Loaded -= FundamentalDataView_Loaded;
            IsEnabledChanged -= OnIsEnabledChanged;
            // HostWindow stays null if Loaded never ran, so there may be no window handler to
            // remove.
            if (HostWindow != null)
                HostWindow.KeyUp -= UserControl_KeyUp;
            
            UnsubscribeViewModelEvents();

            ((FundamentalDataSettingsView)SettingsView).Dispose();
        }
        #endregion Methods

        #region Events Handler
        private void FundamentalDataView_Loaded(object sender, RoutedEventArgs e)
        {
            // Hooks the whole window so symbol typing is caught even when focus is outside this
            // control; on every Loaded the handler moves to the current window.
            if (HostWindow != null)
                HostWindow.KeyUp -= UserControl_KeyUp;
            // Stored so that the next Loaded event and Dispose detach from this same window.
            HostWindow = Window.GetWindow(this);
            HostWindow.KeyUp += UserControl_KeyUp;
        }
        
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any IsEnabled change, enabling or disabling, triggers the full teardown; Dispose
            // also removes this handler, so it runs once.
            Dispose();
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // A new EquityLayoutPanel is passed on every key release.
            SymbolInputListener.Instance.DoOnSymbolUp(new EquityLayoutPanel(), e);
        }
        
        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Menu items pass their checked state to LinkToFocus; any other sender is ignored.
            if (sender is MenuItem item)
                ViewModel.LinkToFocus(item.IsChecked);
        }
        #endregion
    }
}
