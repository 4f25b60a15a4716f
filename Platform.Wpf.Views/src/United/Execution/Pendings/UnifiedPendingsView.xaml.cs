/*
 * Hosts the pending-orders grid, created anew per import, and connects it to its view model, the
 * docking panel that holds it and the equity hot-key service. Grid column layout flows both ways
 * through ViewModel.Settings: it is applied on the first Loaded event and on settings import, and
 * read back from the grid on export and when the view model raises OnDispose. A message-bus
 * listener waits for the LayoutPanel whose Content is this view so the caption can be set and
 * later relocalized. Teardown of bindings, subscriptions and the settings view runs on the first
 * IsEnabled change.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reactive.Disposables;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.Proxy;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Messages;
using Platform.Shared.Models.Grid;
using Platform.Shared.Services;
using Platform.ViewModels.ViewModels.Execution.Pendings;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Equity.Execution.Pendings;
using ReactiveUI;

namespace Platform.Wpf.Views.United.Execution.Pendings
{
    [Export(typeof(IViewFor<IUnifiedPendingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UnifiedPendingsView : IViewFor<IUnifiedPendingsViewModel>, ILocalizable
    {
        #region Variables

        private string PreviousSymbol { get; set; } = string.Empty;

        #endregion

        #region Properties

        private LayoutPanel LayoutPanel { get; set; }
        private IViewFor<IPendingsSettingsViewModel> SettingsView { get; }
        public HotKeyExecutionService HotKeyExecutionService { get; }
        private IDisposable Subscriptions { get; }

        public IUnifiedPendingsViewModel ViewModel { get; set; }

        /// <summary>
        /// Explicit IViewFor member; the setter casts, so assigning an object that is not an
        /// IUnifiedPendingsViewModel throws InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (IUnifiedPendingsViewModel)value; }
        }

        #endregion

        #region Constructor

        [ImportingConstructor]
        public UnifiedPendingsView(IUnifiedPendingsViewModel viewModel,
            IViewFor<IPendingsSettingsViewModel> settingsView,
            HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();
            InitializeHotKeys();
            LocalizationManager.Instance.Register(this);
            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;
            // ViewModel must be set before DataContext and SubscribeViewModelEvents, both of which
            // read it.
            ViewModel = viewModel;
            DataContext = ViewModel;
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();
            
            // Every LayoutPanel sent on the bus reaches this handler; only the one hosting this
            // view is kept, so the caption can be set once the panel is known.
            var layoutPanelSub = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null || !Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;
                UpdateTitle();
            });

            Grid.ExpandAllGroups();

            // Held so the teardown in OnIsEnabledChanged can stop the bus listener.
            Subscriptions = new CompositeDisposable(layoutPanelSub);
        }

        private void InitializeHotKeys()
        {
            CommandBindings.Add(new System.Windows.Input.CommandBinding(PlatformCommands.CloseAllPositions,
                (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions)));
            CommandBindings.Add(new System.Windows.Input.CommandBinding(PlatformCommands.CancelAllPendingOrders,
                (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders)));
            CommandBindings.Add(new System.Windows.Input.CommandBinding(PlatformCommands.CloseAllPositionAndCancelPendingOrders,
                (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionAndCancelPendingOrders)));
            CommandBindings.Add(new System.Windows.Input.CommandBinding(PlatformCommands.CancelFirstPendingOrder,
                (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder)));
            CommandBindings.Add(new System.Windows.Input.CommandBinding(PlatformCommands.CancelLastPendingOrder,
                (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder)));
        }

        /// <summary>
        /// Every hot key bound here is routed with TradingType.Equity, whatever the order's market.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(TradingType.Equity, commandId);
        }

        /// <summary>
        /// Called on a language change; it re-reads the localized caption, which has no effect
        /// until the hosting panel has arrived.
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

        /// <summary>
        /// Must mirror SubscribeViewModelEvents handler for handler, or the view model keeps this
        /// view reachable after teardown.
        /// </summary>
        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnDispose -= OnDispose;
            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        private void ShowSettings()
        {
            ((PendingsSettingsView)SettingsView).Show();
        }

        /// <summary>
        /// Copies the grid's current summary items and column state into Settings so they are part
        /// of what gets exported.
        /// </summary>
        private void OnSettingsExport()
        {
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Columns are applied before the summary is rebuilt from the imported items.
        /// </summary>
        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);

        }

        private void LoadGridColumnsFromSettings()
        {
            // A missing GridSettings is replaced with a fresh model so the column access below has
            // an object to work on.
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new GridSettingsModel();
            }

            // Indexes Columns directly, so the list must already hold at least three entries or
            // the indexer throws; the first three are forced to descending order.
            ViewModel.Settings.GridSettings.Columns[0].SortOrder = SortOrder.Descending;
            ViewModel.Settings.GridSettings.Columns[1].SortOrder = SortOrder.Descending;
            ViewModel.Settings.GridSettings.Columns[2].SortOrder = SortOrder.Descending;

            // GroupIndex 0 makes the first column the sole top grouping level, and the following
            // ExpandAllGroups keeps those groups open.
            ViewModel.Settings.GridSettings.Columns[0].GroupIndex = 0;

            Grid.ExpandAllGroups();
            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Only Columns is null-checked here; GridSettings itself must already exist, which
        /// LoadGridColumnsFromSettings guarantees once it has run.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new System.Collections.Generic.List<GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Saves the live column layout into Settings just before the view model disposes.
        /// </summary>
        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Pendings;
        }

        /// <summary>
        /// The handler detaches itself, so settings are applied only on the first load, not each
        /// time the view is re-shown in the docking layout; best-fit runs after the columns are
        /// restored so widths match the loaded layout.
        /// </summary>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();
            Grid.ExpandAllGroups();

            Loaded -= OnLoaded;
            Table.BestFitColumns();
        }

        /// <summary>
        /// Any change of IsEnabled, in either direction, triggers a one-time teardown: command
        /// bindings, localization registration, the bus listener and view-model events are all
        /// released, and the handler removes itself so this runs once.
        /// </summary>
        private void OnIsEnabledChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            CommandBindings.Clear();
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();

            ((PendingsSettingsView)SettingsView).Dispose();
        }

        private void ShowAdditionalColumns(object sender, System.Windows.RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void ShowCustomFilterEditor(object sender, System.Windows.RoutedEventArgs e)
        {
            Grid.View.ShowFilterEditor(null);
        }

        private void ExportToXls(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            // The default name takes the current day, month and two-digit year, separated by
            // underscores.
            var exportSaveFileDialog = new SaveFileDialog
            {
                FileName = $"Pendings_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "PendingsFile file (.xls)|*.xls"
            };

            // The folder is created first because DirectoryCatalog throws when the directory does
            // not exist; the catalog is used here only for its FullPath.
            System.IO.Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            exportSaveFileDialog.InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

            // Show save file dialog box
            var result = exportSaveFileDialog.ShowDialog();

            // Process save file dialog box results 
            if (result != true)
            {
                return;
            }

            // Export failures are shown to the user in a message box instead of propagating out of
            // the click handler.
            try
            {
                Table.ExportToXls(exportSaveFileDialog.FileName);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Table_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var view = sender as TableView;

            if (view == null)
            {
                return;
            }

            // Hit-testing the clicked element tells apart row clicks from clicks on headers, group
            // rows or empty space, which are ignored.
            var hitInfo = view.CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);

            if (hitInfo.InRow)
            {
                var row = view.GetRowElementByRowHandle(hitInfo.RowHandle).DataContext as RowData;
                // Rows that do not carry a pending-order record, such as group rows, stop here.
                var record = row.Row as PendingOrderRecordProxy;

                if (record == null)
                {
                    return;
                }

                PreviousSymbol = record.Symbol;

                // A LinkedSlotId of 0 means the view is not linked, so no symbol update is
                // broadcast; otherwise linked equity views in that slot receive the clicked
                // symbol.
                if (ViewModel.LinkedSlotId != 0)
                {
                    MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(record.Symbol, ViewModel.LinkedSlotId,
                        ViewModel));
                }
            }
        }

        private void Table_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Double-click cancellation depends on the global trading setting; when it is off the
            // double-click does nothing.
            if (GlobalSettingsManager.Instance.TradingSettings.CancelPendingsOnDoubleClick)
            {
                ViewModel.CancelPendingOrder();
            }
        }

        private void FocusSymbolItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var item = sender as System.Windows.Controls.MenuItem;

            if (item == null)
            {
                return;
            }

            // The menu item's checked state is passed as-is, so toggling it turns symbol focusing
            // on or off.
            ViewModel.FocusToSymbol(item.IsChecked);
        }

        #endregion
    }
}
