/*
 * A MEF-exported, non-shared WPF view that shows unified position records in a DevExpress grid,
 * with trading hotkeys for MT5 and crypto. The constructor binds the hotkey commands, registers
 * for localization and subscribes to view-model events. It sets a default filter and listens on
 * the ReactiveUI message bus for the LayoutPanel that hosts this view, so it can set that panel's
 * caption. The grid column layout moves between the grid and ViewModel.Settings: it is loaded on
 * first Loaded and on import, and saved on export and on view-model dispose. The first IsEnabled
 * change tears all of these links down, and clicking a row broadcasts its symbol to the linked
 * slot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Unified.Models.Proxy;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Shared.Enums;
using Platform.Wpf.Shared.Helpers;
using Platform.Shared.Interfaces;
using Platform.Shared.Messages;
using Platform.Shared.Models.Grid;
using Platform.Shared.Settings.Execution;
using Platform.ViewModels.ViewModels.Execution.Positions;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Views.Equity.Execution.Positions;
using ReactiveUI;
using IDisposable = System.IDisposable;

namespace Platform.Wpf.Views.United.Execution.Positions
{
    [Export(typeof(IViewFor<IUnifiedPositionViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UnifiedPositionsView : IViewFor<IUnifiedPositionViewModel>, ILocalizable
    {
        /// <summary>
        /// Stays null until a LayoutPanel message whose Content is this view arrives; until then
        /// UpdateTitle does nothing.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// Holds the LayoutPanel message subscription; it is disposed in OnIsEnabledChanged.
        /// </summary>
        private IDisposable Subscriptions { get;}

        private IViewFor<IPositionsSettingsViewModel> SettingsView { get; }

        public HotKeyExecutionService HotKeyExecutionService { get; }

        public IUnifiedPositionViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of another type throws InvalidCastException here; null passes through.
            set => ViewModel = (IUnifiedPositionViewModel)value;
        }

        /// <summary>
        /// Set to the symbol of the last row clicked in Table_MouseLeftButtonDown.
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

        [ImportingConstructor]
        public UnifiedPositionsView(IUnifiedPositionViewModel viewModel, IViewFor<IPositionsSettingsViewModel> settingsView,
            HotKeyExecutionService hotKeyExecutionService)
        {
            // Must run before anything that touches Grid, Table or Shares, which are created from
            // the XAML.
            InitializeComponent();
            InitializeHotKeys();
            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;
            ViewModel = viewModel;
            DataContext = ViewModel;
            // The `as` cast passes null when the settings view model does not implement
            // IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();
            // Replaces any FilterString each time a view is built; if the Shares column's
            // FieldName were "Qty", the filter would be "[Qty] <> 0", hiding rows with zero
            // shares.
            SetDefaultFilter();

            // Ignores null panels and panels whose Content is another view, so each view only
            // captures its own host.
            var layoutPanelParentSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null) return;
                if (!Equals(panel.Content, this)) return;
                LayoutPanel = panel;
                UpdateTitle();
            });

            Grid.ExpandAllGroups();
            Subscriptions = new CompositeDisposable(layoutPanelParentSubscription);
        }

        private void InitializeHotKeys()
        {
            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositions, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.ClosePositions);
            }));

            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingOrders, (sender, args) =>
            {
                ExecuteTradingHotKey(PlatformCommandId.CancelPendingOrders);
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
        /// Each hotkey is sent to the service twice, first for MT5 and then for crypto, so one key
        /// press acts on both trading types.
        /// </summary>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(TradingType.Mt5, commandId);
            HotKeyExecutionService.ExecuteHotKey(TradingType.Crypto, commandId);
        }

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
            // Requires GridSettings to be non-null, because SaveGridColumnsToSettings only creates
            // a missing Columns list.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            //Import
            LoadGridColumnsFromSettings();
            // Columns are applied before the summary items, so the summary is restored against the
            // imported column set.
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        private void LoadGridColumnsFromSettings()
        {
            // Creates an empty GridSettingsModel when the settings carry none, so the code below
            // can read Columns.
            if (ViewModel.Settings.GridSettings == null)
                ViewModel.Settings.GridSettings = new GridSettingsModel();

            // The first saved column is always forced to descending sort and group index 0,
            // whatever the imported settings hold. Nothing is forced when Columns is empty or
            // missing, including after a fresh GridSettingsModel is created above.
            if (ViewModel.Settings.GridSettings.Columns?.Count > 0)
            {
                ViewModel.Settings.GridSettings.Columns[0].SortOrder = SortOrder.Descending;
                ViewModel.Settings.GridSettings.Columns[0].GroupIndex = 0;
            }
            // Groups are expanded before the saved columns are applied through GridHelper.
            Grid.ExpandAllGroups();
            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            //Export
            if (ViewModel.Settings.GridSettings.Columns == null)
                ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();

            // Runs on export and when the view model disposes, so the current column layout is
            // kept in the settings.
            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null) return;
            // Reads the localized resource each time, so Localize re-applies the caption in the
            // current language.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Positions;
        }

        private void OnDispose()
        {
            // Raised by the view model when it disposes, which saves the column layout before the
            // settings go away.
            SaveGridColumnsToSettings();
        }

        private void SetDefaultFilter()
        {
            ViewModel.Settings.FilterString = $"[{Shares.FieldName}] <> 0";
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Fires on any IsEnabled change, including re-enabling. It clears the hotkeys, drops
            // localization, the bus subscription and the view-model handlers, and disposes the
            // settings view.
            CommandBindings.Clear();
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            // Unhooking itself makes this teardown run only once.
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            ((PositionsSettingsView)SettingsView).Dispose();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            LoadGridColumnsFromSettings();
            Grid.ExpandAllGroups();
            // Unhooking means later Loaded events, such as re-docking the panel, do not reload the
            // settings over the live layout.
            Loaded -= OnLoaded;
            // Best-fit runs after the saved columns are applied, so widths match the loaded
            // layout.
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

        private void Table_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var table = sender as TableView;
            if (table == null)
                return;

            var hitInfo = table.CalcHitInfo(e.OriginalSource as DependencyObject);
            // Clicks outside a data row, such as on a header or empty space, do nothing.
            if (hitInfo.InRow)
            {
                var element = table.GetRowElementByRowHandle(hitInfo.RowHandle);
                // Rows that are not UnifiedPositionRecordProxy are ignored by the null check
                // below.
                var record = ((RowData)element.DataContext).Row as UnifiedPositionRecordProxy;
                if (record == null) return;

                PreviousSymbol = record.Symbol;

                // A LinkedSlotId of 0 means no linked slot, so no symbol message is sent.
                if (ViewModel.LinkedSlotId != 0)
                    MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(record.Symbol, ViewModel.LinkedSlotId, ViewModel));
            }
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            var dialog = new SaveFileDialog
            {
                FileName = $"Positions_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "PositionsFile file (.xls)|*.xls",
            };

            // Ensures the folder exists before it is used as the dialog's starting directory; this
            // does nothing if the folder is already there.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            dialog.InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

            var result = dialog.ShowDialog();
            // ShowDialog returns false or null when the dialog is cancelled or closed, and then
            // nothing is exported.
            if (result != true) return;

            try
            {
                Table.ExportToXls(dialog.FileName);
            }
            catch (Exception ex)
            {
                // Export failures, such as a locked or read-only file, are shown as a message box
                // instead of being thrown.
                MessageBox.Show(ex.Message);
            }
        }

        private void FocusSymbolItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            // Passes the menu item's checked state to the view model; the sender is ignored if it
            // is not a MenuItem.
            if (menuItem != null)
                ViewModel.FocusToSymbol(menuItem.IsChecked);
        }
    }
}
