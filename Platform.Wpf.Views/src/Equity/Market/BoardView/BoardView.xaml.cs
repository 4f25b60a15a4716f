/*
 * Code-behind for a dockable board view that shows a grid of stock records from an
 * IBoardViewModel, exported through MEF as a new instance per import. The constructor adds the
 * trading hotkey bindings, registers with the hotkey and localization managers, subscribes to
 * view-model events, and listens on the MessageBus for the LayoutPanel that hosts this view so the
 * panel caption can show the stock. Grid column layout and total summaries are copied between the
 * grid and ViewModel.Settings on first load, on settings import or export and when the view model
 * is disposed. The first IsEnabledChanged tears all of this down and disposes the settings view.
 */
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Equity.Models.MarketData.Level1;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.Grid;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Settings;
using Platform.Shared.Settings.Market;
using Platform.ViewModels.ViewModels.Market.Equity.BoardView;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Models;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Shared.Helpers;
using Microsoft.Win32;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Platform.Wpf.Views.Equity.Market.BoardView
{
    [Export(typeof(IViewFor<IBoardViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class BoardView : IViewFor<IBoardViewModel>, ILocalizable, ICustomHotKeySupportable
    {
        /// <summary>
        /// Set in the constructor; the non-generic IViewFor.ViewModel below reads and writes this
        /// same property.
        /// </summary>
        public IBoardViewModel ViewModel { get; set; }

        /// <summary>
        /// ShowSettings and teardown cast this to BoardViewSettingsView, so an injected view of any
        /// other type makes those casts throw InvalidCastException.
        /// </summary>
        private IViewFor<IBoardViewSettingsViewModel> SettingsView { get; }
        public HotKeyExecutionService HotKeyExecutionService { get; }

        private string PreviousSymbol { get; set; } = string.Empty;

        /// <summary>
        /// The false argument makes the culture ignore the user's overridden regional settings and
        /// keep the stock en-US formats.
        /// </summary>
        public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

        /// <summary>
        /// Holds the MessageBus subscription so that teardown in OnIsEnabledChanged can end it with
        /// one Dispose call.
        /// </summary>
        private IDisposable Subscriptions { get; }

        /// <summary>
        /// Null until a matching panel arrives on the MessageBus; until then UpdateTitle does
        /// nothing.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// The setter casts, so assigning an object that is not an IBoardViewModel throws
        /// InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IBoardViewModel)value;
        }

        [ImportingConstructor]
        public BoardView(IBoardViewModel viewModel, IViewFor<IBoardViewSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();
            // Routes each trading command to the hotkey execution service.
            InitializeHotKeys();

            // Both registrations are undone in OnIsEnabledChanged.
            HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;
            // XAML bindings resolve against the view model.
            DataContext = ViewModel;
            // Adds the settings view model to the board view model as a component; the `as` cast
            // gives null when it is not an IComponent.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);
            // OnLoaded removes itself, so columns are read from settings only on the first load
            // even if the view is loaded again.
            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;

            SubscribeViewModelEvents();

            // Every board view receives every LayoutPanel that is published, so only the panel
            // whose content is this instance is kept.
            var subscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (((ContentItem)panel).Content != this)
                    return;

                LayoutPanel = panel;
                // Sets the caption at once now that the hosting panel is known.
                UpdateTitle();
            });

            Subscriptions = new CompositeDisposable(subscription);
        }

        private void InitializeHotKeys()
        {
            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.MarketBuy)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.MarketSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.MarketSell)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.LimitBuy)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.LimitSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.LimitSell)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopBuy)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopSell)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitBuy, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopLimitBuy)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitSell, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.StopLimitSell)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositions, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingOrders, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositionAndCancelPendingOrders, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionAndCancelPendingOrders)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelFirstPendingOrder, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder)));
            CommandBindings.Add(new CommandBinding(PlatformCommands.CancelLastPendingOrder, (sender, args) => ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder)));
        }

        /// <summary>
        /// Custom hotkeys act on the board's own stock (ViewModel.Stock.Symbol), whereas trading
        /// hotkeys act on the symbol of the selected row.
        /// </summary>
        public void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
        {
            this.UpdateCustomHotKeys(customHotKeys, (parameters, showView) => HotKeyExecutionService.ExecuteCustomHotKey(parameters, ViewModel.Stock.Symbol, showView));
        }

        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            // With no selected row the symbol is an empty string rather than null.
            HotKeyExecutionService.ExecuteHotKey(TradingType.None, commandId, ViewModel.SelectedRecord?.Symbol ?? string.Empty);
        }

        #region INTERFACE_IMPLEMENTATIONS

        /// <summary>
        /// Rebuilds the caption so that the resource text takes on the new language.
        /// </summary>
        public void Localize()
        {
            UpdateTitle();
        }

        /// <summary>
        /// Each handler added here is removed in UnsubscribeViewModelEvents, which teardown calls.
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            ViewModel.OnDispose += OnDispose;
            ViewModel.UpdateTitle += UpdateTitle;
            ViewModel.ShowSettings += ShowSettings;
            ViewModel.OnSettingsImport += OnSettingsImport;
            ViewModel.OnSettingsExport += OnSettingsExport;
        }

        private void UnsubscribeViewModelEvents()
        {
            ViewModel.OnDispose -= OnDispose;
            ViewModel.UpdateTitle -= UpdateTitle;
            ViewModel.ShowSettings -= ShowSettings;
            ViewModel.OnSettingsImport -= OnSettingsImport;
            ViewModel.OnSettingsExport -= OnSettingsExport;
        }

        /// <summary>
        /// Opens the settings window modally; this call does not return until the window is closed.
        /// </summary>
        private void ShowSettings()
        {
            ((BoardViewSettingsView)SettingsView).Show();
        }

        /// <summary>
        /// Copies the grid's total-summary items and column layout into Settings so they are part
        /// of what gets exported.
        /// </summary>
        private void OnSettingsExport()
        {
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Applies imported settings back to the grid: the column layout first, then the summary
        /// items.
        /// </summary>
        private void OnSettingsImport()
        {
            LoadGridColumnsFromSettings();
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        #endregion INTERFACE_IMPLEMENTATIONS

        #region LOAD_UNLOAD_CONTROL

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();
            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Runs on the first change of IsEnabled in either direction and does a full, one-time
        /// teardown: bindings, manager registrations, the MessageBus subscription and view-model
        /// handlers are removed, and the settings view is disposed. After this, hotkeys,
        /// localization and caption updates no longer reach this view.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CommandBindings.Clear();
            InputBindings.Clear();
            HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);
            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            ((BoardViewSettingsView)SettingsView).Dispose();
        }

        #endregion LOAD_UNLOAD_CONTROL

        #region OTHER_EVENT_HANDLERS

        /// <summary>
        /// Caption format is "{resource text} : {stock}", because the interpolation inserts a
        /// literal ": " after a space; for stock MSFT this gives "&lt;BoardView text&gt; : MSFT".
        /// </summary>
        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;

            LayoutPanel.Caption =
                $"{Platform.Localization.Properties.Resources.BoardView} {": "}{ViewModel.Settings.Stock}";
        }

        /// <summary>
        /// Writes the current column layout into Settings when the view model is disposed.
        /// </summary>
        private void OnDispose()
        {
            SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Creates GridSettings on first use, then hands its Columns list and the grid to
        /// GridHelper.GetGridColumns.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            if (ViewModel.Settings.GridSettings == null)
                ViewModel.Settings.GridSettings = new GridSettingsModel();

            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Only Columns is null-checked here, so GridSettings must already exist;
        /// LoadGridColumnsFromSettings creates it on first load or import.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            if (ViewModel.Settings.GridSettings.Columns == null)
                ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();

            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        /// <summary>
        /// Does nothing when there is no selection or the selected item is not a
        /// Level1ExtendedModel.
        /// </summary>
        private void RemoveSelectedItem()
        {
            if (Grid.SelectedItem is Level1ExtendedModel selectedRecord)
                ViewModel.RemoveRecord(selectedRecord);
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            // Opens the table's filter editor without passing a column.
            Table.ShowFilterEditor(null);
        }

        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void RemoveSelectedSymbolOnClick(object sender, RoutedEventArgs e)
        {
            RemoveSelectedItem();
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // The Delete key removes the selected row when it is released.
            if (Key.Delete == e.Key)
                RemoveSelectedItem();
        }

        private void ExportSymbolsToFile(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default name is the date as day, month and two-digit year joined by underscores,
            // for example BoardViewSymbols_dd_MM_yy; DirectoryCatalog is used here only to resolve
            // the full path of the documents folder.
            var dialog = new SaveFileDialog
            {
                FileName = $"BoardViewSymbols_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".txt",
                Filter = "Text file (.txt)|*.txt",
                InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath
            };

            bool? result = dialog.ShowDialog();
            // Cancelling the dialog (a false or null result) exports nothing.
            if (result != true)
                return;

            try
            {
                // Writes one symbol per line in the grid's record order; any failure is reported
                // through a message box.
                var symbols = ViewModel.BoardViewRecords.Select(record => record.Symbol).ToList();
                File.WriteAllLines(dialog.FileName, symbols);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ImportSymbolsFromFile(object sender, RoutedEventArgs routedEventArgs)
        {
            // Uses the same defaults as export, so the dialog proposes a file name for today.
            var dialog = new OpenFileDialog
            {
                FileName = $"BoardViewSymbols_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".txt",
                Filter = "Text file (.txt)|*.txt",
                InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath
            };

            bool? result = dialog.ShowDialog();
            if (result != true)
                return;

            try
            {
                // Each line is trimmed; blank lines stay in the list as empty strings. Exceptions
                // from reading or subscribing are caught and ignored, with no message.
                var symbols = File.ReadAllLines(dialog.FileName).Select(s => s.Trim()).ToList();
                ViewModel.SubscribeOnSymbols(symbols);
            }
            catch (Exception)
            {
            }
        }

        private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // WPF toggles a checkable MenuItem before raising Click, so IsChecked here is the new
            // state.
            if (sender is MenuItem menuItem)
            {
                ViewModel.LinkToFocus(menuItem.IsChecked);
            }
        }

        #endregion OTHER_EVENT_HANDLERS
    }
}
