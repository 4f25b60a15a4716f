/*
 * Code-behind for a docked time-and-sale panel that binds trading and zoom hotkeys, tracks the
 * docking panel hosting it, and keeps the grid columns and record-type menu in step with the view
 * model's Settings. The constructor wires up the view model, the settings view, the hotkey and
 * localization managers, and a message-bus subscription that finds the hosting LayoutPanel. The
 * first IsEnabled change undoes all of that wiring. Grid columns are read from Settings on first
 * load and on import. They are written back on export and when the view model raises OnDispose.
 * Settings are edited in a separate modal window, shown when the view model raises ShowSettings.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Panel = DevExpress.Xpf.Docking.LayoutPanel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Platform;
using DradaLix.Platform.Equity.Enums;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale;
using Platform.ViewModels.ViewModels.Market.Equity.TimeAndSale.Plus;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Models;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Shared.UserControls;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Market.TimeAndSale
{
    [Export(typeof(IViewFor<ITimeAndSalePlusViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TimeAndSalePlusView : IViewFor<ITimeAndSalePlusViewModel>, IActivatableView, ILocalizable, ICustomHotKeySupportable
    {
        /// <summary>
        /// MEF supplies these three parts. ViewModel must be assigned before the AddComponent call
        /// and SubscribeViewModelEvents, since both dereference it.
        /// </summary>
        [ImportingConstructor]
        public TimeAndSalePlusView(ITimeAndSalePlusViewModel viewModel, IViewFor<ITimeAndSaleSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();
            InitializeHotKeys();
            HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Register(this);
            ViewModel = viewModel;
            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;
            DataContext = ViewModel;
            // The settings view model is attached to this view model as a component; the `as` cast
            // yields null when it does not implement IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);
            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();
            // Every broadcast LayoutPanel is checked, and only the one whose Content is this view
            // is kept before the caption is set; until such a message arrives, LayoutPanel stays
            // null and UpdateTitle does nothing.
            var subscriptions = MessageBus.Current.Listen<Panel>().Subscribe(panel =>
            {
                if (!Equals(panel.Content, this)) return;

                LayoutPanel = panel;
                UpdateTitle();
            });

            // Wrapped so OnIsEnabledChanged can release the message-bus subscription with one
            // Dispose call.
            Subscriptions = new CompositeDisposable(subscriptions);
        }
        private IViewFor<ITimeAndSaleSettingsViewModel> SettingsView { get; }
        public HotKeyExecutionService HotKeyExecutionService { get; }
        private IDisposable Subscriptions { get; }
        /// <summary>
        /// Bounds of the floating window saved just before zooming, used later to restore its Top
        /// and Height.
        /// </summary>
        private Rect Size { get; set; }
        private Panel LayoutPanel { get; set; }

        #region IViewFor implementation

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ITimeAndSalePlusViewModel)value;
        }

        public ITimeAndSalePlusViewModel ViewModel { get; set; }

        #endregion
        #region IHotKeyCompatible implementation 

        /// <summary>
        /// Each trading command is bound to the PlatformCommandId of the same name and runs through
        /// ExecuteTradingHotKey; ZoomWindow is the one binding that resizes instead of trading.
        /// OnIsEnabledChanged clears all of these bindings.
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
        /// Toggles the active floating window between full primary-screen height and its saved
        /// position, and only while Settings.CanResize is on, as set by ResizeWiget_Click. Only Top
        /// and Height change, and a window that is not a FloatingPaneWindow is left as it is.
        /// </summary>
        private void ReSizeWindow()
        {
            if (ViewModel.Settings.CanResize)
            {
                Window window =
    Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (window.GetType() == typeof(FloatingPaneWindow))
                {
                    FloatingPaneWindow fpw = (window as FloatingPaneWindow);
                    // A window at Top 0 with exactly the maximized height counts as zoomed and is
                    // restored. For example, a window at Top 200 and Height 400 is saved to Size
                    // and set to Top 0 at full height, and the next press returns it to 200 and
                    // 400.
                    if (fpw.Top == 0 && fpw.Height == System.Windows.SystemParameters.MaximizedPrimaryScreenHeight)
                    {
                        fpw.Top = Size.Top;
                        fpw.Height = Size.Height;
                    }
                    else
                    {
                        Size = fpw.Bounds;
                        fpw.Top = 0;
                        fpw.Height = System.Windows.SystemParameters.MaximizedPrimaryScreenHeight;
                    }
                }
            }
        }
        public void ApplyCustomHotKeys(System.Collections.Generic.List<CustomHotKeyModel> customHotKeys)
        {
            // The symbol is read inside the callback, so each custom hotkey acts on the stock
            // shown when the key fires, not the one shown when the keys were applied.
            this.UpdateCustomHotKeys(customHotKeys, ((parameters, showView) => HotKeyExecutionService.ExecuteCustomHotKey(parameters, ViewModel.Stock.Symbol, showView)));
        }

        #endregion

        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            // Every trading hotkey is sent as TradingType.Instant for the stock symbol current at
            // the moment of the press.
            HotKeyExecutionService.ExecuteHotKey(TradingType.Instant, commandId, ViewModel.Stock.Symbol);
        }

        #region ILocalizable implementation

        public void Localize()
        {
            // Rebuilding the caption picks up the localized panel name after a language change.
            UpdateTitle();
        }
        #endregion
        #region View Model implementation

        /// <summary>
        /// UnsubscribeViewModelEvents detaches these same handlers during teardown, so the view
        /// model stops calling into the torn-down view.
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
            // Cast to the concrete view to reach Show, which opens a modal window and blocks until
            // that window closes.
            var settingsView = (TimeAndSaleSettingsView)SettingsView;
            settingsView.Show();
        }

        private void OnSettingsExport()
        {
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Columns are reloaded first and the record-type menu is re-checked after, so both reflect
        /// the imported Settings.
        /// </summary>
        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
            UpdateDatatypeCheckBoxes();
        }

        private void OnDispose()
        {
            // Writing the columns back while the view model disposes keeps the latest grid layout
            // in Settings.
            SaveGridColumnsToSettings();
        }

        #endregion
        #region Methods

        private void UpdateTitle()
        {
            if (LayoutPanel == null) return;
            // The caption is the localized panel name, a space, ": " and then the stock, so stock
            // ABC gives "<name> : ABC".
            LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.TimeAndSalePlus} {": "}{ViewModel.Settings.Stock}";
        }

        private void LoadGridColumnsFromSettings()
        {
            // Creating GridSettings when it is missing lets SaveGridColumnsToSettings dereference
            // it later, since Save guards only Columns.
            if (ViewModel.Settings.GridSettings == null) ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null) ViewModel.Settings.GridSettings.Columns = new System.Collections.Generic.List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void UpdateDatatypeCheckBoxes()
        {
            var filterMode = ViewModel.Settings.FilterType;

            // Trade is tested before Quote, so a value holding both flags checks Trades only, and
            // a value with neither flag checks the combined item. In every branch exactly one item
            // ends up checked.
            if (filterMode.HasFlag(TimeAndSaleRecordType.Trade))
            {
                TradesOnlyMenuItem.IsChecked = true;
                QuotesOnlyMenuItem.IsChecked = false;
                TradesAndQuotesMenuItem.IsChecked = false;
            }
            else if (filterMode.HasFlag(TimeAndSaleRecordType.Quote))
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

        #endregion

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();

            // Detached after the first run, so columns are read from Settings only once even if
            // Loaded fires again.
            Loaded -= OnLoaded;
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any IsEnabled change, in either direction, tears the view down: command and input
            // bindings, both manager registrations, the panel subscription, the view model
            // handlers and the settings view are all released. The handler removes itself, so this
            // runs only once.
            CommandBindings.Clear();
            InputBindings.Clear();
            HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            ((TimeAndSaleSettingsView)SettingsView).Dispose();

        }

        private void FilterByRecordTypeMenuItemClick(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;

            // When the click left the item unchecked, the item is re-checked and nothing else
            // runs, so clicking the selected option cannot leave none selected.
            if (!menuItem.IsChecked)
            {
                menuItem.IsChecked = true;
                return;
            }

            // The check marks change here; the view model applies the checked record type to the
            // tape and keeps it in Settings.
            if (Equals(sender, QuotesOnlyMenuItem))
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

            // The combined trades-and-quotes item maps to TimeAndSaleRecordType.None. For example,
            // clicking Quotes only clears the other two items and sends Quote.
            ViewModel.SetFilterType(QuotesOnlyMenuItem.IsChecked ? TimeAndSaleRecordType.Quote : TradesOnlyMenuItem.IsChecked ? TimeAndSaleRecordType.Trade : TimeAndSaleRecordType.None);
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Table.ShowFilterEditor(null);
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            // Columns added or hidden through the chooser reach Settings the next time
            // SaveGridColumnsToSettings runs.
            Grid.View.ShowColumnChooser();
        }

        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                // The view model receives the item's new checked state on every click.
                ViewModel.LinkToFocus(menuItem.IsChecked);
            }
        }

        private void ResizeWiget_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                // CanResize gates ReSizeWindow, so with this item unchecked the ZoomWindow hotkey
                // does nothing.
                ViewModel.Settings.CanResize = menuItem.IsChecked;
            }
        }

        #endregion
    }
}
