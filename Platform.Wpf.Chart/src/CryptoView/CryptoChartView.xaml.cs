/*
 * Hosts the crypto chart view model in a WPF user control that MEF supplies with the chart's
 * dialog views and the alert manager. The chart view model raises events, and the matching
 * handlers here show or hide those dialogs, so the view model never touches window classes. The
 * docking panel that carries this view is found through the ReactiveUI message bus and its caption
 * is kept in step with the instrument. The chart is redrawn when the main window comes back from
 * being minimized. A change of IsEnabled starts one teardown that undoes every registration, event
 * and subscription made in the constructor.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reactive.Disposables;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.Shared.Models;
using Platform.ViewModels.Chart.Messages;
using Platform.ViewModels.Chart.Services;
using Platform.ViewModels.Chart.ViewModels;
using Platform.ViewModels.Chart.ViewModels.Alerts;
using Platform.ViewModels.Chart.ViewModels.ChartBarsStyleSettings;
using Platform.ViewModels.Chart.ViewModels.DrawingTools;
using Platform.ViewModels.Chart.ViewModels.Indicators;
using Platform.Wpf.Chart.Views;
using Platform.Wpf.Chart.Views.BarsStyles;
using Platform.Wpf.Chart.Views.DrawingTools;
using Platform.Wpf.Chart.Views.Indicators;
using DevExpress.Xpf.Docking;
using DradaLix.Chart;
using DradaLix.Chart.Arguments;
using DradaLix.Chart.Common.Interfaces;
using ReactiveUI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Platform.Localization.Events;

namespace Platform.Wpf.Chart.CryptoView
{
    /// <summary>
    /// Interaction logic for CryptoChartView.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IViewFor<ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>>))]
    public partial class CryptoChartView : UserControl,
        IViewFor<ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>>,
        IActivatableView,
        ILocalizable
    {
        /// <summary>
        /// Dependency property behind ViewModel, registered without metadata, so it stays null
        /// until the constructor assigns it.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>), typeof(CryptoChartView));

        private const int ChartContextMenuLinkedSlotItemId = 3;

        /// <summary>
        /// Holds the message-bus and chart-initialisation subscriptions made in the constructor, so
        /// the teardown can end both with one Dispose call.
        /// </summary>
        private readonly CompositeDisposable _subscriptions;

        /// <summary>
        /// Docking panel that shows this view; only OnLayoutPanelUpdate sets it, and while it is
        /// null UpdateTitle does nothing.
        /// </summary>
        private LayoutPanel _panel;
        /// <summary>
        /// Main-window state last seen by MainWindowOnStateChanged; it starts at the enum default
        /// Normal, so a redraw happens only after a minimize has actually been recorded.
        /// </summary>
        private WindowState _previousWindowState;
        private IDisposable _timerMinimizedWindowDisposer;

        /// <summary>
        /// The handlers that show and dispose the injected dialog views cast each one to its
        /// concrete class, so a different IViewFor implementation makes those casts throw
        /// InvalidCastException.
        /// </summary>
        private IViewFor<IChartSettingsViewModel> SettingsView { get; }

        private IViewFor<IChartBarsStyleViewModel> BarsStyleView { get; }

        private IViewFor<IIndicatorsManagementViewModel> IndicatorsManagementView { get; }

        private IViewFor<IIndicatorSettingsViewModel> IndicatorSettingsView { get; }

        private IViewFor<DrawingObjectEditingViewModel> DrawingObjectEditingView { get; }

        private IViewFor<DrawingTextEditingViewModel> TextDrawingEditingView { get; }

        private IViewFor<DrawingsManagerViewModel> DrawingsManagerView { get; }

        public bool InDevelopment { get; set; }

        /// <summary>
        /// Модель представления графика по котировкам
        /// </summary>
        public ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService> ViewModel
        {
            get => (ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Because of this cast, assigning any other object through the non-generic interface
            // throws.
            set => ViewModel = (ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService>)value;
        }

        /// <summary>
        /// With the NonShared policy, each import builds a new view together with its own set of
        /// injected dialog views.
        /// </summary>
        [ImportingConstructor]
        public CryptoChartView(ChartViewModel<CryptoChartAlertService, decimal, CryptoChartDataService> viewModel,
            IViewFor<IChartSettingsViewModel> settingsView,
            IViewFor<IChartBarsStyleViewModel> barsStyleView,
            IViewFor<IIndicatorsManagementViewModel> indicatorsManagementView,
            IViewFor<IIndicatorSettingsViewModel> indicatorSettingsView,
            IViewFor<DrawingObjectEditingViewModel> drawingObjectEditingView,
            IViewFor<DrawingTextEditingViewModel> textDrawingEditingView,
            AlertManagerViewModel<CryptoChartAlertService, decimal> alertManagerViewModel,
            IViewFor<DrawingsManagerViewModel> drawingsManagerView)
        {
            InitializeComponent();
            // This registration is undone by the Remove call in OnIsEnabledChanged.
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            // XAML bindings resolve against the chart view model itself.
            DataContext = ViewModel;

            SettingsView = settingsView;
            BarsStyleView = barsStyleView;
            IndicatorsManagementView = indicatorsManagementView;
            IndicatorSettingsView = indicatorSettingsView;
            DrawingObjectEditingView = drawingObjectEditingView;
            TextDrawingEditingView = textDrawingEditingView;
            DrawingsManagerView = drawingsManagerView;

            // Each dialog's view model is registered with the chart view model, while the views
            // stay in this control for the Show handlers.
            ViewModel.AddComponent(settingsView.ViewModel);
            ViewModel.AddComponent(barsStyleView.ViewModel);
            ViewModel.AddComponent(indicatorsManagementView.ViewModel);
            ViewModel.AddComponent(indicatorSettingsView.ViewModel);
            ViewModel.AddComponent(drawingObjectEditingView.ViewModel);
            ViewModel.AddComponent(textDrawingEditingView.ViewModel);
            ViewModel.AddComponent(drawingsManagerView.ViewModel);

            // The alert manager has no view in this control; it is both stored on the property and
            // added as a component.
            ViewModel.AlertManagerViewModel = alertManagerViewModel;
            ViewModel.AddComponent(alertManagerViewModel);

            // IsEnabledChanged is the only teardown trigger this control hooks.
            IsEnabledChanged += OnIsEnabledChanged;
            InitializeViewModelEvents();

            // If no main window exists yet, the restore redraw is never hooked, and the teardown
            // skips the unhook by the same test.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.StateChanged += MainWindowOnStateChanged;
            }

            // LayoutPanel messages for every panel arrive here; OnLayoutPanelUpdate keeps only the
            // one whose content is this view.
            var layoutPanelSub = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(OnLayoutPanelUpdate);

            // The chart component is stored on the view model, and OnTakeScreenshot later reads
            // the instrument symbol from it.
            var chartControlSub = ChartControl.ComponentInitialized
                .Subscribe((ComponentArgs args) => ViewModel.Component = args.Component);

            _subscriptions = new CompositeDisposable(layoutPanelSub, chartControlSub);
        }

        public void Localize()
        {
            // Running UpdateTitle again rebuilds the caption from the resource strings of the
            // current language.
            UpdateTitle();
        }

        private void ViewModelOnShowBarsStylesSettings()
        {
            var barsStylesView = (ChartBarsStyleView)BarsStyleView;
            barsStylesView.Show();
        }

        private void ViewModelOnShowSettings()
        {
            var chartSettingsView = (ChartSettingsView)SettingsView;
            chartSettingsView.Show();
        }

        private void ViewModelOnShowIndicatorsManagementView()
        {
            var indicatorsManagementView = (IndicatorsManagementView)IndicatorsManagementView;
            indicatorsManagementView.Show();
        }

        private void ViewModelOnShowIndicatorSettings()
        {
            var indicatorSettingsView = (IndicatorSettingsView)IndicatorSettingsView;
            indicatorSettingsView.Show(true);
        }

        private void ViewModelOnShowDrawingToolSettings()
        {
            var editingView = (DrawingObjectEditingView)DrawingObjectEditingView;
            editingView.Show(this);
        }

        private void ViewModelOnShowTextDrawingSettings()
        {
            var editingView = (DrawingTextEditingView)TextDrawingEditingView;
            editingView.Show(this);
        }

        /// <summary>
        /// Hides both drawing editors whichever one is open, so a single view model event covers
        /// both.
        /// </summary>
        private void ViewModelOnHideDrawingSettings()
        {
            var drawingObjectEditingView = (DrawingObjectEditingView)DrawingObjectEditingView;
            var drawingTextEditingView = (DrawingTextEditingView)TextDrawingEditingView;

            drawingObjectEditingView.Hide();
            drawingTextEditingView.Hide();
        }

        private void ViewModelOnShowDrawingsManager()
        {
            var drawingsManagerView = (DrawingManagerView)DrawingsManagerView;
            drawingsManagerView.Show();
        }

        private void MainWindowOnStateChanged(object sender, EventArgs eventArgs)
        {
            // A recorded state of Minimized means the window is leaving the minimized state. For
            // example, going from Minimized to Maximized redraws the chart and then stores
            // Maximized.
            if (_previousWindowState == WindowState.Minimized)
            {
                // The null-conditional lets this run when no timer is held.
                _timerMinimizedWindowDisposer?.Dispose();
                ChartControl.UpdateGraphics();
            }

            if (Application.Current.MainWindow != null)
            {
                _previousWindowState = Application.Current.MainWindow.WindowState;
            }
        }

        /// <summary>
        /// Runs on any IsEnabled change, true or false; the handler detaches itself first, so a
        /// later toggle does not run the teardown again.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            IsEnabledChanged -= OnIsEnabledChanged;
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.StateChanged -= MainWindowOnStateChanged;
            }

            // The view model is disposed before its events are detached and the subscriptions
            // ended; last, a close message tagged TradingType.Crypto is broadcast on the message
            // bus.
            ViewModel.Dispose();
            RemoveViewModelEvents();
            _subscriptions.Dispose();
            DisposeViews();
            MessageBus.Current.SendMessage(new AddAlertViewCloseMessage { Type = TradingType.Crypto });
        }

        /// <summary>
        /// Must stay in step with RemoveViewModelEvents: a handler added here but not removed there
        /// would leave this view referenced by the view model after teardown.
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
            ViewModel.OnTakeScreenshot -= OnTakeScreenshot;
        }

        /// <summary>
        /// The drawings manager is closed rather than disposed, unlike the other four views.
        /// </summary>
        private void DisposeViews()
        {
            ((ChartBarsStyleView) BarsStyleView).Dispose();
            ((ChartSettingsView) SettingsView).Dispose();
            ((IndicatorsManagementView) IndicatorsManagementView).Dispose();
            ((IndicatorSettingsView) IndicatorSettingsView).Dispose();
            ((DrawingManagerView) DrawingsManagerView).Close();
        }

        private void OnLayoutPanelUpdate(LayoutPanel layoutPanel)
        {
            if (layoutPanel == null)
            {
                return;
            }

            // object.Equals returns false when Content is null, so such panels are ignored as
            // well.
            if (!object.Equals(layoutPanel.Content, this))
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

            // The caption reads the resource label, a colon and Stock's string form; with a null
            // Symbol it ends right after the colon and space.
            _panel.Caption = ViewModel.Stock.Symbol != null
                ? $"{Platform.Localization.Properties.Resources.CryptoChart}: {ViewModel.Stock}"
                : $"{Platform.Localization.Properties.Resources.CryptoChart}: {string.Empty}";
        }

        private void OnTakeScreenshot(IChartComponent chartComponent)
        {
            // Two-digit year, month and day, then hhmmss on the 12-hour clock; the file name
            // becomes "chart-<symbol>-<that stamp>".
            var dateString = DateTime.Now.ToString("yy-MM-dd_hhmmss");

            var saveFileDialog = new SaveFileDialog
            {
                FileName = $"chart-{ViewModel.Component.HistoricalBars.Stock.Symbol}-{dateString}",
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
                Filter = "Image (*.png)|*.png"
            };

            // ShowDialog returns bool?, so only an explicit confirm saves the image and a cancel
            // writes nothing.
            if (saveFileDialog.ShowDialog() == true)
            {
                ChartControl.Screenshot.Create(saveFileDialog.FileName);
            }
        }

        /// <summary>
        ///     Обработчик для всплывающего меню
        /// </summary>
        private void DropMenuOpen_Click(object sender, RoutedEventArgs e)
        {
            // Returns without opening anything when the sender is not a ButtonBase or has no
            // context menu attached.
            if (!(sender is ButtonBase button) || button.ContextMenu == null)
            {
                return;
            }

            button.ContextMenu.IsEnabled = true;
            // Anchoring to the clicked button together with Bottom placement drops the menu just
            // below it.
            button.ContextMenu.PlacementTarget = (sender as ButtonBase);
            button.ContextMenu.Placement = PlacementMode.Bottom;
            button.ContextMenu.IsOpen = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyDown bubbles up from ChartControl, so pressing Delete while the chart has focus
            // removes the active drawing tool; other keys do nothing here.
            if (e.Key == Key.Delete)
            {
                ViewModel.RemoveActiveDrawingTool();
            }
        }

		/// <summary>
		/// Moves focus on from the current element and then hands it to ChartControl, so later key
		/// presses such as Delete pass through this view's OnKeyDown.
		/// </summary>
		private void ChartControl_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
            var request = new TraversalRequest(FocusNavigationDirection.Next);
            MoveFocus(request);
            ChartControl.Focus();
        }
    }
}
