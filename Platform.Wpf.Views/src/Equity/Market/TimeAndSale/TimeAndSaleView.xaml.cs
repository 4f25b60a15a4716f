/*
 * WPF view for the time-and-sale tape. It sends trading hot keys, together with the current stock
 * symbol, to HotKeyExecutionService, and keeps the docking panel's caption up to date. It also
 * copies grid column layout between the grid and the view model's settings. The constructor wires
 * everything: command bindings, registration with the hot-key and localization managers,
 * view-model events and a MessageBus listener. Columns are loaded on the first Loaded event and
 * saved on export or when the view model disposes. The first IsEnabledChanged, in either
 * direction, undoes all of that wiring and disposes the settings view.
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
using DradaLix.Platform.Equity.Enums;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Interfaces;
using Platform.Shared.Models;
using Platform.Shared.Models.Grid;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;
using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Default;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Models;
using Platform.Wpf.Shared.HotKeys.Service;
using ReactiveUI;
using ICustomHotKeySupportable = Platform.Wpf.Shared.HotKeys.ICustomHotKeySupportable;

#pragma warning disable 108

namespace Platform.Wpf.Views.Equity.Market.TimeAndSale
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IViewFor<ITimeAndSaleViewModel>))]
    public partial class TimeAndSaleView : UserControl, IViewFor<ITimeAndSaleViewModel>, IActivatableView, ILocalizable, ICustomHotKeySupportable
    {
        /// <summary>
        /// Injected settings view. Its view model is added as a component of this view model, and
        /// it is cast to TimeAndSaleSettingsView to show and dispose it, so the injected instance
        /// must be that type.
        /// </summary>
        private IViewFor<ITimeAndSaleSettingsViewModel> SettingsView { get; }
        public HotKeyExecutionService HotKeyExecutionService { get; }
        /// <summary>
        /// Holds the MessageBus subscription so that teardown in OnIsEnabledChanged can dispose it.
        /// </summary>
        private IDisposable Subscriptions { get; }
        /// <summary>
        /// Bounds of the floating window taken just before zooming to full height, used to restore
        /// Top and Height. It is an empty Rect until the first zoom.
        /// </summary>
        private Rect Size { get; set; }
        /// <summary>
        /// Docking panel whose Content is this view, received over MessageBus. While it is null,
        /// UpdateTitle does nothing.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// Non-generic IViewFor access; the setter's cast throws if the value is not an
        /// ITimeAndSaleViewModel.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ITimeAndSaleViewModel) value;
        }

        public ITimeAndSaleViewModel ViewModel { get; set; }

        [ImportingConstructor]
        public TimeAndSaleView(ITimeAndSaleViewModel viewModel, IViewFor<ITimeAndSaleSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();
            InitializeHotKeys();

            HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;

            DataContext = ViewModel;

            // The 'as' cast passes null when the settings view model does not implement
            // IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // MessageBus delivers every LayoutPanel to every listening view, so each instance
            // keeps only the panel that hosts itself and then sets the caption.
            var subscriptionOnUpdateLayoutPanel = MessageBus.Current
                .Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (!Equals(panel.Content, this))
                        return;

                    LayoutPanel = panel;

                    UpdateTitle();
                });

            Subscriptions = new CompositeDisposable
            {
                subscriptionOnUpdateLayoutPanel
            };
        }

        /// <summary>
        /// Each trading command is bound to the PlatformCommandId of the same name and runs through
        /// ExecuteTradingHotKey. ZoomWindow is the one command handled locally.
        /// </summary>
        private void InitializeHotKeys()
        {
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

            CommandBindings.Add(new CommandBinding(PlatformCommands.ZoomWindow, (sender, args) =>
            {
                ReSizeWindow();
            }));

        }

        /// <summary>
        /// Toggles the active floating window between full screen height and its earlier bounds,
        /// only while Settings.CanResize is true. Example: a window at Top 200, Height 400 is saved
        /// to Size and moved to Top 0 at maximized screen height; the next zoom puts it back at Top
        /// 200, Height 400.
        /// </summary>
        private void ReSizeWindow()
        {
            if (ViewModel.Settings.CanResize)
            {
                Window window = Application.Current.Windows.OfType<Window>().Where(x => x.IsActive).SingleOrDefault();
                if (window.GetType() == typeof(FloatingPaneWindow))
                {
                    var floatingPaneWindow = window as FloatingPaneWindow;
                    double ScreenHeight = SystemParameters.MaximizedPrimaryScreenHeight;
                    // The window counts as zoomed only if it sits exactly at Top 0 with exactly
                    // the screen height. Otherwise its current bounds are saved and it is zoomed.
                    if (floatingPaneWindow.Top == 0 && floatingPaneWindow.Height == ScreenHeight)
                    {
                        floatingPaneWindow.Top = Size.Top;
                        floatingPaneWindow.Height = Size.Height;
                    }
                    else
                    {
                        Size = floatingPaneWindow.Bounds;
                        floatingPaneWindow.Top = 0;
                        floatingPaneWindow.Height = ScreenHeight;

                    }
                }
            }
        }

        /// <summary>
        /// The callback reads ViewModel.Stock.Symbol when the hot key fires, not when it is
        /// registered, so it follows later symbol changes.
        /// </summary>
        public void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
        { 
            this.UpdateCustomHotKeys(customHotKeys, (parameters, showView) =>
            {
                HotKeyExecutionService.ExecuteCustomHotKey(parameters, ViewModel.Stock.Symbol, showView);
            });
        }

        /// <summary>
        /// Trading hot keys from this view pass TradingType.Unspecified and the symbol shown at the
        /// moment of the key press.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(Platform.Shared.Enums.TradingType.Unspecified, commandId, ViewModel.Stock.Symbol);
        }

        /// <summary>
        /// The caption contains a localized resource string, so a language change rebuilds it.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        /// <summary>
        /// Must mirror UnsubscribeViewModelEvents exactly; a handler added here but not removed
        /// there would keep this view attached to the view model after teardown.
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            ViewModel.OnDispose += OnDispose;
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.ShowSettings += OnShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnDispose -= OnDispose;
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.ShowSettings -= OnShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void OnShowSettings()
        {
            ((TimeAndSaleSettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
            UpdateDataTypeCheckBoxes();
        }

        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;

            // Caption is the localized TimeAndSale resource, then ": ", then Settings.Stock.
            LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.TimeAndSale} {": "}{ViewModel.Settings.Stock}";
        }

        /// <summary>
        /// Creates GridSettings when it is missing, for example after importing settings that have
        /// none, so GridHelper gets a non-null settings object. Its Columns list may still be null.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
                ViewModel.Settings.GridSettings = new GridSettingsModel();

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Creates only Columns, so it relies on GridSettings already being non-null;
        /// LoadGridColumnsFromSettings ensures this once the control has loaded.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null)
                ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Makes the three menu items match the imported FilterType. Trade wins over Quote, so a
        /// value with both flags checks Trades only. None checks Trades and Quotes.
        /// </summary>
        private void UpdateDataTypeCheckBoxes()
        {
            var filterType = ViewModel.Settings.FilterType;

            if (filterType.HasFlag(TimeAndSaleRecordType.Trade))
            {
                TradesOnlyMenuItem.IsChecked = true;
                QuotesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = false;
            }
            else if (filterType.HasFlag(TimeAndSaleRecordType.Quote))
            {
                TradesOnlyMenuItem.IsChecked = false;
                QuotesOnlyMenuItem.IsChecked = true;
                TradesAndQuotesMenuItem.IsChecked = false;
            }
            else
            {
                TradesOnlyMenuItem.IsChecked = false;
                QuotesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = true;
            }
        }

        /// <summary>
        /// Unhooks itself so that later Loaded events, such as re-docking, do not overwrite the
        /// current column layout with the stored one.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();
            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Any change of IsEnabled starts teardown, and the handler removes itself so the teardown
        /// runs once. Bindings, manager registrations, the MessageBus subscription, view-model
        /// handlers and the settings view are all released here.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CommandBindings.Clear();
            InputBindings.Clear();

            HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();

            ((TimeAndSaleSettingsView)SettingsView).Dispose();
        }

        /// <summary>
        /// Makes the three items act like radio buttons. If the click left the clicked item
        /// unchecked, it is checked again so one item always stays selected; otherwise the other
        /// two are cleared.
        /// </summary>
        private void FilterByRecordTypeMenuItemClick(object sender, RoutedEventArgs e)
        {
            if (!((MenuItem) sender).IsChecked)
                ((MenuItem) sender).IsChecked = true;
            else if (Equals(sender, QuotesOnlyMenuItem))
            {
                TradesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = false;
            }
            else if (Equals(sender, TradesOnlyMenuItem))
            {
                QuotesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = false;
            }
            else
            {
                QuotesOnlyMenuItem.IsChecked = false;
                TradesOnlyMenuItem.IsChecked = false;
            }

            // The view model applies the checked record type to the tape and keeps it in Settings.
            ViewModel.SetFilterType(QuotesOnlyMenuItem.IsChecked ? TimeAndSaleRecordType.Quote : TradesOnlyMenuItem.IsChecked ? TimeAndSaleRecordType.Trade : TimeAndSaleRecordType.None);
        }

        /// <summary>
        /// Opens the grid table view's filter editor with a null argument.
        /// </summary>
        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Table.ShowFilterEditor(null);
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        /// <summary>
        /// Passes the item's checked state, after the click has toggled it, to the view model's
        /// focus linking.
        /// </summary>
        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                ViewModel.LinkToFocus(m.IsChecked);
            }
        }

        /// <summary>
        /// Sets the flag that ReSizeWindow checks before it zooms or restores the floating window.
        /// </summary>
        private void ResizeWiget_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem m)
            {
                ViewModel.Settings.CanResize = m.IsChecked;
            }
        }
    }
}
