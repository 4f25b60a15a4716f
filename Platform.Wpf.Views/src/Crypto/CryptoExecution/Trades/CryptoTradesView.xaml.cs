/*
 * Shows crypto trades in a DevExpress grid bound to an injected view model, and keeps the grid's
 * column layout and total summaries in that view model's settings. The constructor hooks the view
 * model's settings, import, export and dispose events, and listens on the message bus for the
 * docking panel that holds this control so it can set the panel caption. Columns are loaded from
 * settings on the first Loaded event. They are saved on export and when the view model raises
 * OnDispose. A click on a trade row can send that row's symbol to linked views. The first
 * IsEnabled change tears down the subscriptions, the handlers and the settings window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.ExecutionData;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Messages;
using Platform.Shared.Models.Grid;
using Platform.ViewModels.ViewModels.Execution.Trades;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Equity.Execution.Trades;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.Trades
{
    /// <summary>
    /// Interaction logic for CryptoTradesView.xaml
    /// </summary>
    [Export(typeof(IViewFor<CryptoTradesViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoTradesView : UserControl, IViewFor<CryptoTradesViewModel>, ILocalizable
    {
        #region Properties

        /// <summary>
        /// The settings window is cast to TradesSettingsView when it is shown or disposed, so an
        /// injected view of any other type throws at those points.
        /// </summary>
        private IViewFor<ITradesSettingsViewModel> SettingsView { get; }

        private IDisposable Subscriptions { get; }

        /// <summary>
        /// Set only from the message bus subscription. Until a matching panel arrives it stays null
        /// and UpdateTitle does nothing.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }

        public CryptoTradesViewModel ViewModel { get; set; }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            // Assigning any object that is not a CryptoTradesViewModel throws
            // InvalidCastException.
            set => ViewModel = (CryptoTradesViewModel)value;
        }

        /// <summary>
        /// Symbol of the trade row clicked most recently.
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

        #endregion

        #region Constructors
        [ImportingConstructor]
        public CryptoTradesView(CryptoTradesViewModel viewModel, IViewFor<ITradesSettingsViewModel> settingsView)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;
            ViewModel = viewModel;
            DataContext = ViewModel;

            // The `as` cast passes null to AddComponent if the settings view model does not
            // implement IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as Platform.Shared.Interfaces.IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Every listener receives each published panel. The null check and the reference check
            // on Content keep only the panel that hosts this instance.
            var subscription1 = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                    return;

                if (!ReferenceEquals(panel.Content, this))
                    return;

                LayoutPanel = panel;

                UpdateTitle();
            });

            // Kept so that OnIsEnabledChanged can end the bus listener with a single Dispose call.
            Subscriptions = new CompositeDisposable(subscription1);

            // By default the newest trades are listed first, with both Date and Time sorted
            // descending.
            InitializeSorting();
        }

        #endregion

        #region ILocalizable

        public void Localize()
        {
            UpdateTitle();
        }

        #endregion

        #region Private Methods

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
            ((TradesSettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            // Copies the grid's current summaries and columns into the settings, so the exported
            // settings match what the user sees.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();

            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            // Import reverses export: columns from the settings are applied to the grid first,
            // then the summary items.
            LoadGridColumnsFromSettings();

            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoTrades;
        }

        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        private void InitializeSorting()
        {
            Date.SortOrder = ColumnSortOrder.Descending;
            Time.SortOrder = ColumnSortOrder.Descending;
        }

        private void LoadGridColumnsFromSettings()
        {
            // If no grid settings are stored yet, an empty model is created so that GetGridColumns
            // has something to read.
            if (ViewModel.Settings.GridSettings == null)
                ViewModel.Settings.GridSettings = new GridSettingsModel();

            ViewModel.Settings.GridSettings.Columns.GetGridColumns(Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            // Makes sure the column list exists before SetGridColumns writes the grid's columns
            // into it.
            if (ViewModel.Settings.GridSettings.Columns == null)
                ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();

            ViewModel.Settings.GridSettings.Columns.SetGridColumns(Grid);
        }

        /// <summary>
        /// Runs on the first IsEnabled change in either direction. It unregisters itself, so the
        /// teardown happens only once.
        /// </summary>
        private void OnIsEnabledChanged(object? sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;

            UnsubscribeViewModelEvents();

            ((TradesSettingsView)SettingsView).Dispose();
        }

        private void OnLoaded(object? sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();

            // The handler is removed so that saved columns are applied only on the first load, not
            // each time the control re-enters the visual tree.
            Loaded -= OnLoaded;
        }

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
            // The default file name is "Trades_" followed by today's date in
            // day_month_two-digit-year form.
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = $"Trades_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "TradesFile file (.xls)|*.xls",
            };
            // The folder is created first because DirectoryCatalog throws for a folder that does
            // not exist. The catalog then resolves the folder's full path for the dialog.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            dialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;
            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool. Cancel or closing the dialog gives false or
            // null, and nothing is exported.
            if (result != true)
                return;
            // An export exception is reported to the user in a message box.
            try
            {
                Table.ExportToXls(dialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void Table_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TableView view))
                return;
            // Maps the element that was clicked to a grid location. Clicks on headers or empty
            // space leave InRow false.
            var hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            if (hitInfo.InRow)
            {
                var rowData = (RowData)view.GetRowElementByRowHandle(hitInfo.RowHandle).DataContext;

                // Only rows backed by an EquityTradeRecordModel are handled. Any other row type is
                // ignored.
                if (!(rowData.Row is EquityTradeRecordModel row))
                    return;

                PreviousSymbol = row.Symbol;

                // A LinkedSlotId of zero means no broadcast is sent. Otherwise the symbol is sent
                // with the slot id and this view model as the message's context.
                if (ViewModel.LinkedSlotId != 0)
                    MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(row.Symbol, ViewModel.LinkedSlotId, ViewModel));
            }
        }

        #endregion
    }
}
