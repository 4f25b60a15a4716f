/*
 * Hosts the exposure grid inside a docking panel and keeps its layout in step with the view
 * model's settings. The constructor binds trading hot keys, subscribes to view-model events and
 * listens on the message bus for the panel that holds this view, so the panel caption can be set.
 * On the first Loaded event, saved column settings are applied to the grid. Export, import and
 * dispose events write the column and summary layout back to the settings. Clicking a row can send
 * its symbol to linked views. Any change of IsEnabled tears all of this down.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Unified.Models.Proxy;
using Localization = Platform.Localization.Properties.Resources;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.ViewModels.ViewModels.Execution.Positions;
using Platform.ViewModels.ViewModels.Management.Exposure;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Views.Equity.Execution.Positions;
using ReactiveUI;
using CommandBinding = System.Windows.Input.CommandBinding;
using DataViewBase = DevExpress.Xpf.Grid.DataViewBase;

namespace Platform.Wpf.Views.United.Management.Exposure
{
    [Export(typeof(IViewFor<IExposureViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ExposureView : IViewFor<IExposureViewModel>, IActivatableView, ILocalizable
    {
        /// <summary>
        /// Null until the message bus delivers the panel whose content is this view, so UpdateTitle
        /// does nothing before then.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        /// <summary>
        /// Holds the layout-panel bus subscription; it is disposed in OnIsEnabledChanged.
        /// </summary>
        private IDisposable Subscriptions { get; }
        private IViewFor<IPositionsSettingsViewModel> SettingsView { get; }
        public HotKeyExecutionService HotKeyExecutionService { get; }

        public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

        private string PreviousSymbol { get; set; } = string.Empty;

        public IExposureViewModel ViewModel { get; set; }
        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value that is not an IExposureViewModel throws InvalidCastException here.
            set => ViewModel = (IExposureViewModel)value;
        }

        [ImportingConstructor]
        public ExposureView(IExposureViewModel viewModel, IViewFor<IPositionsSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();
            InitializeHotKeys();
            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;
            ViewModel = viewModel;
            DataContext = ViewModel;
            // The `as` cast passes null when the settings view model is not an IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);
            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();

            // Each LayoutPanel published on the bus reaches every listening view, so this handler
            // keeps only the panel whose Content is this instance and then sets its caption.
            var layoutPanelMessage = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                {
                    return;
                }

                if (!Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;
                UpdateTitle();
            });

            Grid.ExpandAllGroups();
            Subscriptions = new CompositeDisposable(layoutPanelMessage);
        }

        private void InitializeHotKeys()
        {
            // Every binding goes through ExecuteTradingHotKey, so each shortcut acts on both
            // trading types.
            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositions, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingOrders, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositionAndCancelPendingOrders, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionAndCancelPendingOrders)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelFirstPendingOrder, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelLastPendingOrder, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder)));
        }

        /// <summary>
        /// The same command runs for Real first and then for Demo.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(TradingType.Real, commandId);
            HotKeyExecutionService.ExecuteHotKey(TradingType.Demo, commandId);
        }

        /// <summary>
        /// Called through ILocalizable after registration in the constructor; it reapplies the
        /// caption in the current language.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.OnDispose += OnDispose;
            ViewModel.ShowSettings += ShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnDispose -= OnDispose;
            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void ShowSettings()
        {
            ((PositionsSettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            // Summary items are copied before the columns, so both parts are in Settings when the
            // export reads them.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();

            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            // Import runs in the reverse order: columns first, then the summary items.
            LoadGridColumnsFromSettings();
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        private void LoadGridColumnsFromSettings()
        {
            // A missing GridSettings is replaced with a default model before its columns are read.
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
            }

            // The first column is always forced to sort descending and to group index 0, whatever
            // was saved, so the grid stays grouped by that column.
            ViewModel.Settings.GridSettings.Columns[0].SortOrder = Platform.Shared.Enums.SortOrder.Descending;
            ViewModel.Settings.GridSettings.Columns[0].GroupIndex = 0;

            Grid.ExpandAllGroups();
            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            // The list is created so that SetGridColumns has a collection to write the grid's
            // columns into.
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new System.Collections.Generic.List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            // The caption comes from the resource class, so it follows that class's current
            // culture.
            LayoutPanel.Caption = global::Platform.Localization.Properties.Resources.Exposure;
        }

        private void OnDispose()
        {
            // When the view model is disposed, the current grid column layout is saved back into
            // its settings.
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// This runs on any IsEnabled change in either direction. It clears the hot-key bindings,
        /// leaves localization, disposes the bus subscription and the settings view, and removes
        /// itself, so it runs at most once.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            CommandBindings.Clear();
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;

            UnsubscribeViewModelEvents();
            ((PositionsSettingsView)SettingsView).Dispose();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Saved columns are applied on the first load, and the handler then detaches so later
            // loads keep the user's layout.
            LoadGridColumnsFromSettings();
            Grid.ExpandAllGroups();

            Loaded -= OnLoaded;
            Table.BestFitColumns();
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowFilterEditor(null);
        }

        /// <summary>
        /// Hit-tests the click. Only a row whose data is a UnifiedExposureRecordProxy is used: its
        /// symbol is stored, and it is broadcast only when LinkedSlotId is not zero, that is, when
        /// this view is linked to a slot.
        /// </summary>
        private void Table_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TableView view))
            {
                return;
            }

            TableViewHitInfo hitInfo = view.CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);

            if (hitInfo.InRow)
            {
                var row = ((RowData)view.GetRowElementByRowHandle(hitInfo.RowHandle).DataContext).Row;

                if (!(row is UnifiedExposureRecordProxy item))
                {
                    return;
                }

                PreviousSymbol = item.Symbol;

                if (ViewModel.LinkedSlotId != 0)
                {
                    MessageBus.Current.SendMessage(new Platform.Shared.Messages.EquityViewSymbolUpdateMessage(item.Symbol, ViewModel.LinkedSlotId, ViewModel));
                }
            }
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            var dialog = new SaveFileDialog
            {
                FileName = string.Format("Positions_{0:dd_mm_yy}", DateTime.Now),
                DefaultExt = ".xls",
                Filter = "PositionsFile file (.xls)|*.xls"
            };

            // The folder is created first so the dialog has an existing starting directory.
            System.IO.Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            dialog.InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;
            var dialogResult = dialog.ShowDialog();

            // ShowDialog returns a nullable bool, so both cancel (false) and null end the export
            // here.
            if (dialogResult != true)
            {
                return;
            }

            try
            {
                Table.ExportToXls(dialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
