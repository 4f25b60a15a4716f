/*
 * A WPF view that shows orders in a DevExpress grid, bound to an IUnifiedOrdersViewModel and
 * created fresh for each MEF import. The constructor hooks view model events and registers the
 * view for localization. It also listens on the ReactiveUI message bus for the LayoutPanel that
 * hosts this view, so it can set that panel's caption. Grid columns and total summaries are copied
 * between the grid and the view model's Settings: they are applied on the first Loaded and on
 * import, and saved on export and when the view model raises OnDispose. The first change of
 * IsEnabled tears everything down, and a click on a row can send that order's symbol to a linked
 * slot.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.ExecutionData;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Messages;
using Platform.Shared.Models.ViewModels;
using Platform.ViewModels.ViewModels.Execution.Orders;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Equity.Execution.Orders;
using ReactiveUI;

namespace Platform.Wpf.Views.United.Execution.Orders
{
    /// <summary>
    /// Interaction logic for UnifiedOrdersView.xaml
    /// </summary>
    [Export(typeof(IViewFor<IUnifiedOrdersViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UnifiedOrdersView : IViewFor<IUnifiedOrdersViewModel>, IActivatableView, ILocalizable
    {
        /// <summary>
        /// Holds the symbol of the row most recently clicked in the grid; it is written only by
        /// Table_MouseLeftButtonDown.
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        /// <summary>
        /// Stays null until a bus message delivers the panel whose Content is this view, and
        /// UpdateTitle does nothing until then.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        private IViewFor<IOrdersSettingsViewModel> SettingsView { get; }
        private IDisposable Subscriptions { get; }

        public IUnifiedOrdersViewModel ViewModel { get; set; }
        /// <summary>
        /// This is the non-generic access ReactiveUI uses; assigning an object that is not an
        /// IUnifiedOrdersViewModel throws at the cast.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IUnifiedOrdersViewModel) value;
        }

        [ImportingConstructor]
        public UnifiedOrdersView(IUnifiedOrdersViewModel viewModel, IViewFor<IOrdersSettingsViewModel> settingsView)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);
            SettingsView = settingsView;

            ViewModel = viewModel;
            DataContext = ViewModel;

            InitializeSorting();

            // Registers the settings view's view model with the orders view model; the `as` cast
            // passes null if that model is not an IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // The bus delivers every published LayoutPanel to every listener, so the content check
            // keeps only the panel that hosts this instance.
            var subscription = MessageBus.Current
                .Listen<LayoutPanel>()
                .Subscribe(
                    panel =>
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

            // Disposed once in OnIsEnabledChanged, which ends the LayoutPanel listener.
            Subscriptions = new CompositeDisposable(subscription);
        }

        private void SubscribeViewModelEvents()
        {
            ViewModel.OnDispose += OnDispose;

            ViewModel.ShowSettings += ShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        /// <summary>
        /// Detaches exactly the handlers SubscribeViewModelEvents attached, so the view model stops
        /// calling into this view after teardown.
        /// </summary>
        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnDispose -= OnDispose;

            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        /// <summary>
        /// The cast requires the injected settings view to be an OrdersSettingsView.
        /// </summary>
        private void ShowSettings()
        {
            ((OrdersSettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            // Captures the summary items first, then the columns, so a single export saves both
            // parts of the grid state.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();

            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();

            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        /// <summary>
        /// Creates GridSettings when it is missing, then hands the column list and the grid to
        /// GridHelper.GetGridColumns.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new();
            }

            //Default Time desc sorting
            ViewModel.Settings.GridSettings.Columns[0].SortOrder = SortOrder.Descending;
            // Indexing up to 3 requires Columns to hold at least four entries. These defaults
            // overwrite any saved sort on the first, third and fourth columns every time settings
            // load.
            ViewModel.Settings.GridSettings.Columns[2].SortOrder = SortOrder.Descending;
            ViewModel.Settings.GridSettings.Columns[3].SortOrder = SortOrder.Descending;

            //Default Organizing
            ViewModel.Settings.GridSettings.Columns[0].GroupIndex = 0;

            Grid.ExpandAllGroups();

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Ensures Columns exists so GridHelper.SetGridColumns has a list to fill from the grid.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Runs when the view model raises OnDispose, so the current column layout is written back
        /// to Settings before the model goes away.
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

            // The caption is read from resources on each call, so Localize picks up a change of
            // language.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Orders;
        }

        private void InitializeSorting()
        {
            // Sets Date and Time to descending order before any settings are loaded, so the newest
            // orders show first.
            Date.SortOrder = ColumnSortOrder.Descending;
            Time.SortOrder = ColumnSortOrder.Descending;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();

            Grid.ExpandAllGroups();

            // The handler removes itself, so saved columns are applied on the first Loaded only
            // and not on later ones.
            Loaded -= OnLoaded;
            Table.BestFitColumns();
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This runs on any change of IsEnabled, in either direction, and detaches itself, so
            // the teardown happens once.
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;

            UnsubscribeViewModelEvents();
            
            ((OrdersSettingsView)SettingsView).Dispose();
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            // Opens the column chooser, where the user can add columns that the grid hides.
            Grid.View.ShowColumnChooser();
        }

        /// <summary>
        /// Shows the custom filter editor to the Table
        /// </summary>
        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Table.ShowFilterEditor(null);
        }

        /// <summary>
        /// Called by LocalizationManager for registered views; the only localized text here is the
        /// panel caption.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default name appends the day, month and two-digit year, separated by
            // underscores.
            SaveFileDialog saveFileDialog = new()
            {
                FileName = $"Orders_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "OrdersFile file (.xls)|*.xls"
            };

            // DirectoryCatalog requires an existing folder, so the folder is created first; the
            // catalog's FullPath then gives the dialog an absolute start directory.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            saveFileDialog.InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

            // ShowDialog returns a nullable bool, and only an explicit true goes on to export.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            try
            {
                Table.ExportToXls(saveFileDialog.FileName);
            }
            catch (Exception ex)
            {
                // An export failure is shown to the user instead of escaping the click handler.
                MessageBox.Show(ex.Message);
            }
        }

        private void Table_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not TableView tableView)
                return;

            // Hit testing maps the clicked element to a grid row; only data rows that wrap an
            // EquityOrderRecordModel are used.
            var hitInfo = tableView.CalcHitInfo(e.OriginalSource as DependencyObject);

            if (hitInfo.InRow)
            {
                if (tableView.GetRowElementByRowHandle(hitInfo.RowHandle).DataContext is RowData
                        {
                            Row: EquityOrderRecordModel itemValue
                        })
                {
                    PreviousSymbol = itemValue.Symbol;

                    // A LinkedSlotId of zero skips the broadcast; otherwise the message carries
                    // the symbol, the slot and this view model.
                    if (ViewModel.LinkedSlotId != 0)
                    {
                        MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(itemValue.Symbol, ViewModel.LinkedSlotId, ViewModel), null);
                    }
                }
            }
        }

        private void FocusSymbolItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem item)
            {
                // Passes the menu item's checked state to the view model.
                ViewModel.FocusToSymbol(item.IsChecked);
            }
        }
    }
}
