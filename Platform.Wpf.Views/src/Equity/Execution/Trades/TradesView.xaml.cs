/*
 * Shows the equity trades grid inside a docking layout panel, stores the grid's column layout and
 * summary items in the view model's settings, and passes the symbol of a clicked trade to linked
 * views. The constructor hooks up the view model events and listens on the message bus for the
 * panel that hosts this control, so it can set the panel's caption. It also sorts Date and Time
 * newest first. Columns are read from settings on the first load and on import, and written back
 * on export and when the view model disposes. The first change of IsEnabled tears all of this
 * down.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Platform.Models.ExecutionData;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Interfaces;
using Platform.Shared.Messages;
using Platform.ViewModels.ViewModels.Execution.Trades;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;

namespace Platform.Wpf.Views.Equity.Execution.Trades
{
    [Export(typeof(IViewFor<EquityTradesViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TradesView : UserControl, IViewFor<EquityTradesViewModel>, ILocalizable
    {
        #region Properties
        
        /// <summary>
        /// Used to open the settings window and to dispose it during teardown. Both uses cast it to
        /// TradesSettingsView.
        /// </summary>
        private IViewFor<ITradesSettingsViewModel> SettingsView { get; }
        
        private IDisposable Subscriptions { get; }

        /// <summary>
        /// Null until the message bus delivers the panel whose content is this view. UpdateTitle
        /// does nothing before then.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }
        
#region IViewFor

        public EquityTradesViewModel ViewModel { get; set; }
        
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (EquityTradesViewModel) value;
        }

#endregion

        private string PreviousSymbol { get; set; } = string.Empty;

#region ILocalizable

        public System.Globalization.CultureInfo Culture { get; set; } = new System.Globalization.CultureInfo("en-US", false);

#endregion

#endregion

#region Constructor

        [ImportingConstructor]
        public TradesView(EquityTradesViewModel viewModel, IViewFor<ITradesSettingsViewModel> settingsView)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);
            SettingsView = settingsView;
            ViewModel = viewModel;
            DataContext = ViewModel;

            // The as cast gives null when the settings view model does not implement IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Panels for many views may pass over the same bus, so only the panel whose Content is
            // this control is kept. Its caption is then set straight away.
            var layoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                    return;

                if (!Equals(panel.Content, this))
                    return;

                LayoutPanel = panel;
                UpdateTitle();
            });

            Subscriptions = new CompositeDisposable(layoutPanelSubscription);
            
            InitializeSorting();
        }

#endregion

        public void Localize()
        {
            UpdateTitle();
        }

#region Model event subscribe/unsubscribe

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

#endregion

        private void ShowSettings()
        {
            ((TradesSettingsView) SettingsView).Show();
        }

        /// <summary>
        /// Copies the grid's current total summary items and column layout into the view model's
        /// settings so they can be exported.
        /// </summary>
        private void OnSettingsExport()
        {
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();

            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Applies the imported column layout first, then the summary items.
        /// </summary>
        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        /// <summary>
        /// The caption comes from localized resources, so Localize calls this again when the
        /// culture changes.
        /// </summary>
        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;

            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Trades;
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

        /// <summary>
        /// Creates empty grid settings when none are stored, so that the Columns access below has
        /// an object to read from.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
                ViewModel.Settings.GridSettings = new Platform.Shared.Models.Grid.GridSettingsModel();
            ViewModel.Settings.GridSettings.Columns.GetGridColumns(Grid);
        }

        /// <summary>
        /// Creates an empty column list when none exists, then writes the grid's current columns
        /// into it.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null)
                ViewModel.Settings.GridSettings.Columns =
                    new System.Collections.Generic.List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
            ViewModel.Settings.GridSettings.Columns.SetGridColumns(Grid);
        }

#region Events

        /// <summary>
        /// Acts as the teardown. It removes the localization registration, stops the panel
        /// subscription, detaches itself and the view model handlers, and disposes the settings
        /// view. Because it unsubscribes itself, it runs only on the first change of IsEnabled.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            ((TradesSettingsView) SettingsView).Dispose();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();
            // Detached after the first run, so later Loaded events do not reapply the stored
            // columns.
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

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default file name holds the current date as day, month and two-digit year,
            // joined by underscores.
            var saveFileDialog = new SaveFileDialog
            {
                FileName = $"Trades_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "TradesFile file (.xls)|*.xls"
            };
            // Makes sure the documents folder exists so the dialog can open in it.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            saveFileDialog.InitialDirectory =
                new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;
            // ShowDialog returns a nullable bool. Both false and null count as cancelled, and
            // nothing is written.
            var result = saveFileDialog.ShowDialog();
            if (result != true)
                return;
            try
            {
                Table.ExportToXls(saveFileDialog.FileName);
            }
            catch (Exception exception)
            {
                // Export errors are shown in a message box instead of leaving the click handler.
                System.Windows.MessageBox.Show(exception.Message);
            }
        }
        
        private void Table_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(sender is TableView tableView))
            {
                return;
            }
            // Hit-tests the element that was clicked. A click outside a data row is ignored.
            var hitInfo = tableView.CalcHitInfo(e.OriginalSource as DependencyObject);
            if (!hitInfo.InRow)
            {
                return;
            }
            var rowElement = tableView.GetRowElementByRowHandle(hitInfo.RowHandle);
            var data = (RowData) rowElement.DataContext;
            if (!(data.Row is EquityTradeRecordModel trade))
            {
                return;
            }

            // The symbol is recorded even when no slot is linked.
            PreviousSymbol = trade.Symbol;
            // A LinkedSlotId of 0 sends nothing. Any other value broadcasts the symbol with that
            // slot id and this view model as the sender.
            if (ViewModel.LinkedSlotId != 0)
            {
                MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(trade.Symbol, ViewModel.LinkedSlotId, ViewModel));
            }
        }
#endregion
    }
}
