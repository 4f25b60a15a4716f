/*
 * Hosts an equity chart inside a docking panel and connects it to its view model, the secondary
 * settings and editor views, trading hotkeys and the message bus. The constructor registers each
 * secondary view's view model as a component of the chart view model, binds routed trading
 * commands to the hotkey service, and subscribes to view model events that open or hide the
 * secondary views. A LayoutPanel message naming this view as content sets the panel whose caption
 * UpdateTitle maintains. The first change of IsEnabled tears everything down: bindings,
 * registrations, event handlers, subscriptions, the view model and the secondary views.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DradaLix.Chart;
using DradaLix.Chart.Arguments;
using DradaLix.Chart.SystemDrawing.Wpf;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Models;
using Platform.ViewModels.Chart.Messages;
using Platform.ViewModels.Chart.Models;
using Platform.ViewModels.Chart.Services;
using Platform.ViewModels.Chart.ViewModels;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using Platform.ViewModels.Chart.ViewModels.ChartBarsStyleSettings;
using Platform.ViewModels.Chart.ViewModels.ChartData;
using Platform.ViewModels.Chart.ViewModels.DrawingTools;
using Platform.ViewModels.Chart.ViewModels.Indicators;
using Platform.Wpf.Chart.Views.Alerts.AlertView;
using Platform.Wpf.Chart.Views.BarsStyles;
using Platform.Wpf.Chart.Views.ChartData;
using Platform.Wpf.Chart.Views.DrawingTools;
using Platform.Wpf.Chart.Views.Indicators;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Models;
using Platform.Wpf.Shared.HotKeys.Service;
using ReactiveUI;

namespace Platform.Wpf.Chart.Views
{
    /// <summary>
    /// Interaction logic for ChartView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IViewFor<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>))]
    public partial class ChartView : IViewFor<ChartViewModel<EquityChartAlertService, double, EquityChartDataService>>, ILocalizable, ICustomHotKeySupportable
    {
        private const string Title = "Chart";
        private const int ChartContextMenuLinkedSlotItemId = 3;

        /// <summary>
        /// Docking panel that hosts this view; stays null until OnLayoutPanelUpdate sees a panel
        /// whose Content is this view, and while null UpdateTitle does nothing.
        /// </summary>
        private LayoutPanel _panel;
        /// <summary>
        /// Holds the message-bus and ComponentInitialized subscriptions created in the constructor;
        /// disposed together during teardown in OnIsEnabledChanged.
        /// </summary>
        private readonly CompositeDisposable _subscriptions;

        /// <summary>
        /// Main window state recorded at the previous StateChanged event; starts at the enum
        /// default, Normal, so the first change never counts as leaving the minimized state.
        /// </summary>
        private WindowState _previousWindowState;
        private IDisposable _timerMinimizedWindowDisposer;

        #region Views
        /// <summary>
        /// Stored under their interface types but cast to concrete view classes when shown, hidden
        /// or disposed, so an injected implementation of any other class makes those casts throw
        /// InvalidCastException.
        /// </summary>
        private IViewFor<IChartSettingsViewModel> SettingsView { get; }
        private IViewFor<IChartBarsStyleViewModel> BarsStyleView { get; }
        private IViewFor<IIndicatorsManagementViewModel> IndicatorsManagementView { get; }
        private IViewFor<IIndicatorSettingsViewModel> IndicatorSettingsView { get; }
        private IViewFor<DrawingObjectEditingViewModel> DrawingObjectEditingView { get; }
        private IViewFor<DrawingTextEditingViewModel> TextDrawingEditingView { get; }
        private IViewFor<DrawingsManagerViewModel> DrawingsManagerView { get; }
        private IViewFor<ChartDataViewModel> ChartDataView { get; }
        #endregion

        /// <summary>
        /// Shared by the trading and the custom hotkeys; both pass it the symbol of the stock
        /// currently shown.
        /// </summary>
        public HotKeyExecutionService HotKeyExecutionService { get; }

        public bool InDevelopment { get; set; }

        /// <summary>
        /// Backs ViewModel as a dependency property with a null default, so the value lives in the
        /// WPF property system and bindings can observe it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel),
            typeof(ChartViewModel<EquityChartAlertService, double, EquityChartDataService>),
            typeof(ChartView),
            new PropertyMetadata(null)
        );

        public ChartViewModel<EquityChartAlertService, double, EquityChartDataService> ViewModel
        {
            get => (ChartViewModel<EquityChartAlertService, double, EquityChartDataService>)
                GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        /// <summary>
        /// The non-generic IViewFor setter casts its argument, so assigning a view model of any
        /// other type throws InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ChartViewModel<EquityChartAlertService, double, EquityChartDataService>)value;
        }

        [ImportingConstructor]
        public ChartView(
            ChartViewModel<EquityChartAlertService, double, EquityChartDataService> viewModel,
            IViewFor<IChartSettingsViewModel> settingsView,
            IViewFor<IChartBarsStyleViewModel> barsStyleView,
            IViewFor<IIndicatorsManagementViewModel> indicatorsManagementView,
            IViewFor<IIndicatorSettingsViewModel> indicatorSettingsView,
            IViewFor<DrawingObjectEditingViewModel> drawingObjectEditingView,
            IViewFor<DrawingTextEditingViewModel> textDrawingEditingView,
            IViewFor<DrawingsManagerViewModel> drawingsManagerView,
            AlertManagerViewModel<EquityChartAlertService, double> alertManagerViewModel,
            IViewFor<ChartDataViewModel> chartDataView,
            HotKeyExecutionService hotKeyExecutionService
        )
        {
            InitializeComponent();
            InitializeHotKeys();
            HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);

            LocalizationManager.Instance.Register(this);

            // ViewModel has to be assigned before the AddComponent calls and
            // InitializeViewModelEvents below, which all dereference it.
            ViewModel = viewModel;
            DataContext = ViewModel;

            #region Setting Views
            SettingsView = settingsView;
            BarsStyleView = barsStyleView;
            IndicatorsManagementView = indicatorsManagementView;
            IndicatorSettingsView = indicatorSettingsView;
            DrawingObjectEditingView = drawingObjectEditingView;
            TextDrawingEditingView = textDrawingEditingView;
            DrawingsManagerView = drawingsManagerView;
            ChartDataView = chartDataView;
            #endregion

            HotKeyExecutionService = hotKeyExecutionService;

            #region Setting Additional ViewModels
            // Registers each secondary view's view model as a component of the chart view model;
            // the alert manager is both stored in its own property and added as a component.
            ViewModel.AddComponent(settingsView.ViewModel);
            ViewModel.AddComponent(barsStyleView.ViewModel);
            ViewModel.AddComponent(indicatorsManagementView.ViewModel);
            ViewModel.AddComponent(indicatorSettingsView.ViewModel);
            ViewModel.AddComponent(drawingObjectEditingView.ViewModel);
            ViewModel.AddComponent(textDrawingEditingView.ViewModel);
            ViewModel.AddComponent(drawingsManagerView.ViewModel);
            ViewModel.AddComponent(chartDataView.ViewModel);
            ViewModel.AlertManagerViewModel = alertManagerViewModel;
            ViewModel.AddComponent(alertManagerViewModel);
            #endregion

            // This handler is the teardown path, and it runs on the first change of IsEnabled in
            // either direction.
            IsEnabledChanged += OnIsEnabledChanged;

            InitializeViewModelEvents();

            // The main window can be null here; the handler is then never attached and restoring
            // from minimized will not trigger a redraw.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.StateChanged += MainWindowOnStateChanged;
            }

            // Every LayoutPanel sent on the bus reaches OnLayoutPanelUpdate, which keeps only the
            // panel that hosts this view.
            IDisposable layoutPanelSubscription = MessageBus.Current
                .Listen<LayoutPanel>()
                .Subscribe(OnLayoutPanelUpdate);

            // Copies the chart control's component into the view model once it exists;
            // OnTakeScreenshot later reads the symbol from ViewModel.Component.
            IDisposable componentInitializedSubscription = ChartControl.ComponentInitialized.Subscribe(args =>
            {
                ViewModel.Component = args.Component;
            });

            _subscriptions = new CompositeDisposable(layoutPanelSubscription, componentInitializedSubscription);
        }

        /// <summary>
        /// Binds each trading routed command to a PlatformCommandId, and all of them execute
        /// through ExecuteTradingHotKey for equities. OnIsEnabledChanged removes these bindings
        /// again with CommandBindings.Clear.
        /// </summary>
        private void InitializeHotKeys()
        {
            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketBuy,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_market_buy); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketSell,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_market_sell); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitBuy,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_limit_buy); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitSell,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_limit_sell); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopBuy,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_stop_buy); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopSell,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_stop_sell); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitBuy,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_stop_limit_buy); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitSell,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Quick_stop_limit_sell); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositions,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Close_all_positions); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingOrders,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Cancel_all_pending_orders); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositionAndCancelPendingOrders,
                (sender, args) =>
                {
                    ExecuteTradingHotKey(PlatformCommandId.Close_all_positions_and_cancel_pending_orders);
                }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelFirstPendingOrder,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Cancel_first_pending_order); }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelLastPendingOrder,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.Cancel_last_pending_order); }));
        }

        /// <summary>
        /// The callback reads ViewModel.Stock.Symbol when a custom hotkey fires rather than when
        /// hotkeys are applied, so a later change of stock is picked up without reapplying.
        /// </summary>
        public void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
        {
            this.UpdateCustomHotKeys(customHotKeys, (parameters, showView) =>
            {
                HotKeyExecutionService.ExecuteCustomHotKey(parameters, ViewModel.Stock.Symbol, showView);
            });
        }

        /// <summary>
        /// The symbol is read at key-press time, so the order targets whatever stock the chart
        /// shows at that moment.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(TradingType.Equity, commandId,
                ViewModel.Stock.Symbol);
        }

        /// <summary>
        /// Invoked through the LocalizationManager registration; the caption is rebuilt because it
        /// starts with the localized Resources.Chart text.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        private void ViewModelOnShowBarsStylesSettings()
        {
            ((ChartBarsStyleView)BarsStyleView).Show();
        }

        private void ViewModelOnShowSettings()
        {
            ((ChartSettingsView)SettingsView).Show();
        }

        private void ViewModelOnShowIndicatorsManagementView()
        {
            ((IndicatorsManagementView)IndicatorsManagementView).Show();
        }

        private void ViewModelOnShowIndicatorSettings()
        {
            ((IndicatorSettingsView)IndicatorSettingsView).Show(true);
        }

        private void ViewModelOnShowDrawingToolSettings()
        {
            ((DrawingObjectEditingView)DrawingObjectEditingView).Show(this);
        }

        private void ViewModelOnShowTextDrawingSettings()
        {
            ((DrawingTextEditingView)TextDrawingEditingView).Show(this);
        }

        /// <summary>
        /// Hides both drawing editors, whichever of them is open.
        /// </summary>
        private void ViewModelOnHideDrawingSettings()
        {
            ((DrawingObjectEditingView)DrawingObjectEditingView).Hide();
            ((DrawingTextEditingView)TextDrawingEditingView).Hide();
        }

        private void ViewModelOnShowDrawingsManager()
        {
            ((DrawingManagerView)DrawingsManagerView).Show();
        }

        private void ViewModelOnShowChartDataView()
        {
            ((ChartDataView)ChartDataView).Show();
        }

        /// <summary>
        /// Acts on the previous state, not the new one: Normal to Minimized only records Minimized,
        /// then Minimized to Maximized disposes the timer handle if one exists, repaints the chart
        /// with UpdateGraphics and records Maximized.
        /// </summary>
        private void MainWindowOnStateChanged(object sender, EventArgs eventArgs)
        {
            if (_previousWindowState == WindowState.Minimized)
            {
                _timerMinimizedWindowDisposer?.Dispose();
                ChartControl.UpdateGraphics();
            }

            // Record the state only after the check above, so the next event can tell whether the
            // window is leaving the minimized state.
            if (Application.Current.MainWindow != null)
            {
                _previousWindowState = Application.Current.MainWindow.WindowState;
            }
        }

        /// <summary>
        /// Full teardown: clears command and input bindings, unregisters from the hotkey and
        /// localization managers, disposes the view model, detaches its events, disposes the
        /// subscriptions, detaches the main window handler and disposes or closes the secondary
        /// views.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CommandBindings.Clear();
            InputBindings.Clear();
            HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Remove(this);

            // Detaching itself makes the teardown run at most once, even if IsEnabled changes
            // again later.
            IsEnabledChanged -= OnIsEnabledChanged;
            ViewModel.Dispose();

            RemoveViewModelEvents();
            _subscriptions.Dispose();
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.StateChanged -= MainWindowOnStateChanged;
            }
            DisposeViews();
            // Broadcasts an equity-typed AddAlertViewCloseMessage so listeners on the bus can
            // close their alert view.
            MessageBus.Current.SendMessage(new AddAlertViewCloseMessage {Type = TradingType.Equity});
        }

        /// <summary>
        /// Every handler attached here has a matching detach in RemoveViewModelEvents; adding an
        /// event in one place without the other leaves the view model holding a reference to this
        /// view.
        /// </summary>
        private void InitializeViewModelEvents()
        {
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.ShowSettings += ViewModelOnShowSettings;
            ViewModel.ShowBarsStylesSettings += ViewModelOnShowBarsStylesSettings;
            ViewModel.ShowIndicatorsManagementView += ViewModelOnShowIndicatorsManagementView;
            ViewModel.ShowIndicatorSettings += ViewModelOnShowIndicatorSettings;
            ViewModel.ShowDrawingToolSettings += ViewModelOnShowDrawingToolSettings;
            ViewModel.ShowTextDrawingSettings += ViewModelOnShowTextDrawingSettings;
            ViewModel.HideDrawingSettings += ViewModelOnHideDrawingSettings;
            ViewModel.ShowDrawingsManager += ViewModelOnShowDrawingsManager;
            ViewModel.ShowChartDataView += ViewModelOnShowChartDataView;
            ViewModel.OnTakeScreenshot += OnTakeScreenshot;
        }

        private void RemoveViewModelEvents()
        {
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.ShowSettings -= ViewModelOnShowSettings;
            ViewModel.ShowBarsStylesSettings -= ViewModelOnShowBarsStylesSettings;
            ViewModel.ShowIndicatorsManagementView -= ViewModelOnShowIndicatorsManagementView;
            ViewModel.ShowIndicatorSettings -= ViewModelOnShowIndicatorSettings;
            ViewModel.ShowDrawingToolSettings -= ViewModelOnShowDrawingToolSettings;
            ViewModel.ShowTextDrawingSettings -= ViewModelOnShowTextDrawingSettings;
            ViewModel.HideDrawingSettings -= ViewModelOnHideDrawingSettings;
            ViewModel.ShowDrawingsManager -= ViewModelOnShowDrawingsManager;
            ViewModel.ShowChartDataView -= ViewModelOnShowChartDataView;
            ViewModel.OnTakeScreenshot -= OnTakeScreenshot;
        }

        /// <summary>
        /// Four secondary views are disposed, while the drawings manager and the chart data view
        /// are closed instead.
        /// </summary>
        private void DisposeViews()
        {
            ((ChartBarsStyleView)BarsStyleView).Dispose();
            ((ChartSettingsView)SettingsView).Dispose();
            ((IndicatorsManagementView)IndicatorsManagementView).Dispose();
            ((IndicatorSettingsView)IndicatorSettingsView).Dispose();
            ((DrawingManagerView)DrawingsManagerView).Close();
            ((ChartDataView)ChartDataView).Close();
        }

        /// <summary>
        /// Adopts a panel only when it is non-null and hosts this view, then refreshes its caption
        /// right away.
        /// </summary>
        private void OnLayoutPanelUpdate(LayoutPanel layoutPanel)
        {
            if (layoutPanel == null)
            {
                return;
            }

            // Panels hosting other content, such as other charts, are ignored.
            if (!Equals(layoutPanel.Content, this))
            {
                return;
            }

            _panel = layoutPanel;

            UpdateTitle();
        }

        private void UpdateTitle()
        {
            if (_panel == null)
            {
                return;
            }

            // Builds the caption from the localized word and the stock setting: with
            // Resources.Chart "Chart" and a stock shown as "XYZ" the caption becomes "Chart: XYZ".
            _panel.Caption = Platform.Localization.Properties.Resources.Chart + ": " + ViewModel.Settings.Stock;
        }

        private void OnTakeScreenshot(IChartComponent chartComponent)
        {
            // Two-digit year, month and day, then the 24-hour time with no separators; a capture
            // at 14:05:09 ends in "_140509".
            string timestamp = DateTime.Now.ToString("yy-MM-dd_HHmmss");

            // Suggests a file name such as "chart-XYZ-<timestamp>" in the user's Pictures folder;
            // the symbol comes from ViewModel.Component, which is set only after
            // ComponentInitialized has fired.
            var saveFileDialog = new SaveFileDialog
            {
                FileName = "chart-" + ViewModel.Component.HistoricalBars.Stock.Symbol + "-" +
                           timestamp,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
                Filter = "Image (*.png)|*.png"
            };

            // ShowDialog returns a nullable bool; cancelling or closing the dialog gives false or
            // null and no image is written.
            if (saveFileDialog.ShowDialog() == true)
            {
                ChartControl.Screenshot.Create(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Opens the clicking button's context menu directly below the button; a sender that is not
        /// a ButtonBase, or a button without a menu, is ignored.
        /// </summary>
        private void DropMenuOpen_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is ButtonBase button) || button.ContextMenu == null)
            {
                return;
            }

            button.ContextMenu.IsEnabled = true;
            button.ContextMenu.PlacementTarget = sender as ButtonBase;
            button.ContextMenu.Placement = PlacementMode.Bottom;
            button.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Only Delete is acted on, removing the drawing tool that is currently active; other keys
        /// get no handling in this override.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                ViewModel.RemoveActiveDrawingTool();
            }
        }

        /// <summary>
        /// Moves focus to the next element and then onto the chart control itself, so later key
        /// presses start inside the chart and reach OnKeyDown.
        /// </summary>
        private void ChartControl_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TraversalRequest focusNavigation = new TraversalRequest(FocusNavigationDirection.Next);
            MoveFocus(focusNavigation);

            ChartControl.Focus();
        }
    }
}
