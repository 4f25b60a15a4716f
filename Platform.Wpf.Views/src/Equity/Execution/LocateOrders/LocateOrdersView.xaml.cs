/*
 * Shows locate orders in a grid inside a docking panel, and lets the user request locate quotes
 * and accept offers. The view finds its hosting LayoutPanel through MessageBus messages and sets
 * that panel's caption. Grid columns and the total summary are copied into ViewModel.Settings when
 * settings are exported or the view model is disposed. They are restored from those settings on
 * the first load and on import. Clicking an order row sends its symbol to the linked slot, and the
 * grid can be exported to an .xls file. The first IsEnabledChanged event tears the view down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Platform.Shared.Interfaces;
using Platform.Shared.Messages;
using Platform.Shared.Models;
using Platform.Shared.Models.Grid;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Settings.Execution;
using Platform.Localization;
using Platform.ViewModels.ViewModels.Execution.Locate;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;
using Platform.Shared.Settings;

namespace Platform.Wpf.Views.Equity.Execution.LocateOrders
{
    [Export(typeof(IViewFor<ILocateOrdersViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LocateOrdersView : IViewFor<ILocateOrdersViewModel>, ILocalizable
    {
        /// <summary>
        /// Stays null until a bus message carries the panel whose content is this view, so
        /// UpdateTitle does nothing before that.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        private IViewFor<ILocateOrdersSettingsViewModel> SettingsView { get; }
        private IDisposable Subscriptions { get; }
        /// <summary>
        /// Holds the symbol of the order row most recently clicked in the table.
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        public ILocateOrdersViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (ILocateOrdersViewModel)value; }

        [ImportingConstructor]
        public LocateOrdersView(
            ILocateOrdersViewModel viewModel,
            IViewFor<ILocateOrdersSettingsViewModel> settingsView)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;

            ViewModel = viewModel;
            DataContext = ViewModel;
            // Attaches the settings view's view model to this view model as a component.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();

            // Every listening view receives every LayoutPanel message, so matching the panel's
            // content against this instance picks out the panel that hosts this view.
            var layoutPanelSubscription = MessageBus.Current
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

            // The subscriptions are kept so they can be released in OnIsEnabledChanged.
            Subscriptions = new CompositeDisposable(
                layoutPanelSubscription);
        }

        /// <summary>
        /// LocalizationManager calls this after registration, so the caption is refreshed when the
        /// language changes.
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

        /// <summary>
        /// The cast to the concrete type throws InvalidCastException if the imported settings view
        /// is any other IViewFor implementation.
        /// </summary>
        private void ShowSettings()
        {
            ((LocateOrdersSettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            // Copies the grid's current summary items and column layout into the settings, so the
            // exported settings match what the grid shows.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            // Columns are restored before the summary items are applied.
            LoadGridColumnsFromSettings();
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
            {
                ViewModel.Settings.GridSettings = new GridSettingsModel();
            }

            // Makes sure the list exists so that SetGridColumns has a list to work with.
            if (ViewModel.Settings.GridSettings.Columns == null)
            {
                ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void OnDispose()
        {
            // Saves the column layout into the settings when the view model signals disposal.
            SaveGridColumnsToSettings();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            LayoutPanel.Caption = "Locate Orders";
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();

            // WPF can raise Loaded again when an element is re-added to the visual tree, for
            // example after a docking move. Unhooking here keeps later loads from resetting the
            // columns to the stored settings.
            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Runs on the first change in either direction, enabled or disabled. The handler removes
        /// itself, so teardown happens only once.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();

            ((LocateOrdersSettingsView)SettingsView).Dispose();
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            // Passing null opens the filter editor with no column chosen in advance.
            Grid.View.ShowFilterEditor(null);
        }

        /// <summary>
        /// The request form's Confirm asks for a quote of its shares of its symbol.
        /// </summary>
        private void RequestLocateQuote(object sender, RoutedEventArgs e)
        {
            // The cast from decimal truncates toward zero, so 150.7 becomes 150. A value outside
            // the int range throws OverflowException.
            ViewModel.RequestLocateQuote(LocateRequest.SymbolTextBox.Text, (int)LocateRequest.SharesSpinEdit.Value);
        }

        private void AcceptLocateOffer(object sender, RoutedEventArgs e)
        {
            ViewModel.AcceptLocateOffer();
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default file name adds the current date as two-digit day, month and year, joined
            // by underscores.
            var dialog = new SaveFileDialog
            {
                FileName = $"LocateOrders_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "LocateOrdersFile file (.xls)|*.xls"
            };

            // Makes sure the folder exists before it is used as the initial directory.
            // CreateDirectory does nothing if the folder is already there.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            // DirectoryCatalog's FullPath turns the folder into an absolute path.
            dialog.InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, and both false and null mean the user cancelled.
            if (result != true)
            {
                return;
            }

            try
            {
                Table.ExportToXls(dialog.FileName);
            }
            catch (Exception ex)
            {
                // Export errors are shown in a message box and are not passed on to the caller.
                MessageBox.Show(ex.Message);
            }
        }

        private void Table_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only acts when the event comes from a TableView.
            if (!(sender is TableView view)) return;

            var hit = view.CalcHitInfo(e.OriginalSource as DependencyObject);
            // Clicks on headers or on empty space are ignored.
            if (hit.InRow)
            {
                var row = view.GetRowElementByRowHandle(hit.RowHandle);

                if (row.DataContext is RowData rowData && rowData.Row is LocateOrderProxy order)
                {
                    PreviousSymbol = order.Symbol;
                    // A slot id of 0 means the view is not linked, so no symbol message is sent.
                    // The row's symbol is still recorded either way.
                    if (ViewModel.LinkedSlotId != 0) 
                    {
                        MessageBus.Current.SendMessage(
                            new EquityViewSymbolUpdateMessage(
                                order.Symbol,
                                ViewModel.LinkedSlotId,
                                ViewModel));
                    }
                }
            }
        }
    }
}
