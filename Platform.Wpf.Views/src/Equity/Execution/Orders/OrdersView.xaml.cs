/*
 * Hosts a DevExpress grid of equity orders and keeps its column layout and summary in the view
 * model's Settings. The constructor registers with the localization manager, attaches the settings
 * view's view model as a component, subscribes to view model events, and listens on the message
 * bus for the LayoutPanel that holds this view so its caption can be set. The column layout is
 * loaded from Settings on the first Loaded event and on import. It is written back on export and
 * when the view model raises OnDispose. The first IsEnabled change tears all of this down.
 * Clicking an order row can broadcast its symbol to a linked slot.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.ExecutionData;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Models.ViewModels;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;
using System.Reactive.Disposables;
using Platform.ViewModels.ViewModels.Execution.Orders;
using Platform.Shared.Enums;
using Platform.Shared.Messages;
using Platform.Shared.Models.Grid;
using Platform.Shared.Settings;
using Platform.Shared.Settings.Execution;

namespace Platform.Wpf.Views.Equity.Execution.Orders
{
    [Export(typeof(IViewFor<EquityOrdersViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class OrdersView : UserControl, IViewFor<EquityOrdersViewModel>, ILocalizable
    {
        #region Variables

        /// <summary>
        /// Set when the message bus delivers the panel whose content is this view; until then
        /// UpdateTitle does nothing.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        private IViewFor<IOrdersSettingsViewModel> SettingsView { get; }
        /// <summary>
        /// Holds the message-bus subscription, disposed in OnIsEnabledChanged.
        /// </summary>
        private IDisposable Subscriptions { get; }

        public EquityOrdersViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (EquityOrdersViewModel)value;
        }

        /// <summary>
        /// Symbol of the most recently clicked order row; empty until a row is clicked.
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        #endregion

        [ImportingConstructor]
        public OrdersView(EquityOrdersViewModel viewModel, IViewFor<IOrdersSettingsViewModel> settingsView)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);
            SettingsView = settingsView;
            ViewModel = viewModel;
            DataContext = ViewModel;
            // Descending Date and Time put the newest orders first.
            InitializeSorting();

            ((Platform.Shared.Interfaces.IComponent)ViewModel).AddComponent(settingsView.ViewModel as Platform.Shared.Interfaces.IComponent);
            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Every LayoutPanel sent on the bus arrives here, so the filters below keep only the
            // panel that holds this view instance.
            var ds1 = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                    return;

                if (!Equals(panel.Content, this))
                    return;

                LayoutPanel = panel;
                UpdateTitle();
            });

            Subscriptions = new CompositeDisposable(ds1);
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
            // The cast throws if the injected settings view is not an OrdersSettingsView.
            var view = (OrdersSettingsView)SettingsView;
            view.Show();
        }

        private void OnSettingsExport()
        {
            // Export first copies the grid's current summary and column layout into
            // ViewModel.Settings.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
            // Import applies columns first, then the summary items.
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        private void LoadGridColumnsFromSettings()
        {
            // A missing GridSettings is replaced with an empty model, so GetGridColumns always
            // gets a settings object.
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            // Creates an empty Columns list when none exists, so SetGridColumns has a list to
            // fill.
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new System.Collections.Generic.List<GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void OnDispose()
        {
            // Stores the current column layout in Settings before the view model goes away.
            SaveGridColumnsToSettings();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Orders;
        }

        private void InitializeSorting()
        {
            Date.SortOrder = ColumnSortOrder.Descending;
            Time.SortOrder = ColumnSortOrder.Descending;
        }

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself because WPF raises Loaded again when the control
            // re-enters the visual tree. Reloading then would overwrite the user's current column
            // layout.
            LoadGridColumnsFromSettings();
            Loaded -= OnLoaded;
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on the first IsEnabled change in either direction and detaches itself, so the
            // teardown happens once. It unregisters localization, disposes the bus subscription,
            // unhooks the view model events and disposes the settings view.
            LocalizationManager.Instance.Remove(this);

            Subscriptions.Dispose();

            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            ((OrdersSettingsView)SettingsView).Dispose();
        }

        #endregion

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Table.ShowFilterEditor(null);
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default file name is Orders_ followed by the current local date as dd_MM_yy.
            var fileDialog = new SaveFileDialog()
            {
                FileName = $"Orders_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "OrdersFile file (.xls)|*.xls"
            };

            // The folder is created first because DirectoryCatalog throws
            // DirectoryNotFoundException for a path that does not exist; the catalog is used here
            // only for its FullPath.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            fileDialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

            var res = fileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and both null and false mean the user cancelled.
            if (res != true)
                return;

            try
            {
                Table.ExportToXls(fileDialog.FileName);
            }
            catch (Exception ex)
            {
                // Export failures are shown to the user as the exception message and are not
                // rethrown.
                MessageBox.Show(ex.Message);
            }
        }

        private void Table_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TableView view))
            {
                return;
            }

            var info = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            // Clicks outside rows, such as on headers or empty space, are ignored.
            if (info.InRow)
            {
                // A row element's DataContext is a RowData whose Row is the underlying record;
                // rows that are not EquityOrderRecordModel are ignored.
                var rowData = view.GetRowElementByRowHandle(info.RowHandle).DataContext as RowData;

                if (!(rowData.Row is EquityOrderRecordModel order))
                {
                    return;
                }

                PreviousSymbol = order.Symbol;

                // With LinkedSlotId 0 nothing is sent; otherwise the message carries the symbol,
                // the slot and this view model.
                if (ViewModel.LinkedSlotId != 0)
                    MessageBus.Current.SendMessage(
                        new EquityViewSymbolUpdateMessage(order.Symbol, ViewModel.LinkedSlotId, ViewModel));
            }
        }

        /// <summary>
        /// ILocalizable member that re-reads the Orders caption from resources, so the panel title
        /// follows the current language.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }
    }
}
