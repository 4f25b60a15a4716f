/*
 * Hosts the pending orders grid, connecting it to its view model, hot keys, docking panel and
 * stored settings. The constructor wires hot-key command bindings to the hot-key service,
 * registers for localization, and subscribes to view model events for showing, importing,
 * exporting and disposing settings. It also listens on the shared MessageBus for the docking panel
 * that hosts this view, so it can set that panel's caption. The grid's column layout is read from
 * settings on the first Loaded event and written back on export and on view model dispose. Any
 * change of IsEnabled runs a one-time teardown of everything the constructor set up.
 */
#pragma warning disable 1591

namespace Platform.Wpf.Views.Equity.Execution.Pendings
{
    using System;
    using System.ComponentModel.Composition;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Microsoft.Win32;
    using DradaLix.Platform.Equity.Models.Proxy;
    using Platform.Localization;
    using Platform.Localization.Properties;
    using Platform.Shared.Constants;
    using Platform.Shared.Enums;
    using Platform.Shared.Messages;
    using Platform.Shared.Models.Grid;
    using Platform.Shared.Services;
    using Platform.ViewModels.ViewModels.Execution.Pendings;
    using Platform.Wpf.Shared.Helpers;
    using ReactiveUI;
    using Platform.Wpf.Shared.Constants;
    using Platform.Wpf.Shared.Extensions;
    using Platform.Wpf.Shared.HotKeys.Commands;
    using Platform.Wpf.Shared.HotKeys.Service;
    using Platform.Wpf.Views.Equity.Execution.Orders;
    using Canvas = System.Windows.Controls.Canvas;
    using DevExpress.Xpf.Grid;
    using IComponent = Platform.Shared.Interfaces.IComponent;
    using Clipboard = System.Windows.Clipboard;
    using ContextMenu = System.Windows.Controls.ContextMenu;
    using DataFormats = System.Windows.DataFormats;
    using DataObject = System.Windows.DataObject;
    using MenuItem = System.Windows.Controls.MenuItem;
    using TextBlock = System.Windows.Controls.TextBlock;
    using Constants = Platform.Wpf.Shared.Constants.PlatformConstants;

    /// <summary>
    /// Interaction logic for PendingsView.xaml
    /// </summary>
    [Export(typeof(IViewFor<IPendingsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PendingsView : IViewFor<IPendingsViewModel>, ILocalizable
    {
        /// <summary>
        /// Null until a bus message names a panel whose content is this view, so UpdateTitle does
        /// nothing before then.
        /// </summary>
        private DevExpress.Xpf.Docking.LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// ShowSettings and teardown cast this to PendingsSettingsView, so any other injected
        /// implementation makes those casts throw InvalidCastException.
        /// </summary>
        private IViewFor<IPendingsSettingsViewModel> SettingsView { get; }

        public HotKeyExecutionService HotKeyExecutionService { get; }

        private IDisposable Subscriptions { get; }

        public IPendingsViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get
            {
                return ViewModel;
            }
            set
            {
                ViewModel = (IPendingsViewModel)value;
            }
        }


        /// <summary>
        /// Symbol of the row last clicked in the table; starts empty.
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        [ImportingConstructor]
        public PendingsView(IPendingsViewModel viewModel, IViewFor<IPendingsSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
        {
            InitializeComponent();
            InitializeHotKeys();

            LocalizationManager.Instance.Register(this);

            SettingsView = settingsView;
            HotKeyExecutionService = hotKeyExecutionService;

            ViewModel = viewModel;
            DataContext = ViewModel;

            // The `as` cast gives null when the settings view model is not an IComponent, and that
            // null is passed on.
            ViewModel.AddComponent(settingsView.ViewModel as IComponent);

            // OnLoaded detaches itself, so the column layout is loaded from settings only on the
            // first Loaded, even if the view is loaded again later.
            Loaded += OnLoaded;
            IsEnabledChanged += OnIsEnabledChanged;
            SubscribeViewModelEvents();

            // The bus is shared by every view, so each panel message is checked against this view
            // before it is used.
            var startNewsSubscription = MessageBus.Current
                .Listen<DevExpress.Xpf.Docking.LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null)
                    {
                        return;
                    }

                    // Equals compares the panel's content with this instance, so panels hosting
                    // other views are ignored.
                    if (!Equals(panel.Content, this))
                    {
                        return;
                    }

                    LayoutPanel = panel;
                    UpdateTitle();
                });

            // Kept so that teardown in OnIsEnabledChanged can stop listening to the bus.
            Subscriptions = new CompositeDisposable(startNewsSubscription);
        }

        private void InitializeHotKeys()
        {
            // Each binding forwards a platform command to the hot-key service as a trading
            // command; teardown clears all of them.
            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CloseAllPositions,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions); }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelAllPendingOrders,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders); }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CloseAllPositionAndCancelPendingOrders,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionAndCancelPendingOrders); }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelFirstPendingOrder,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder); }));

            CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelLastPendingOrder,
                (sender, args) => { ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder); }));
        }

        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            HotKeyExecutionService.ExecuteHotKey(TradingType.Trading, commandId);
        }

        /// <summary>
        /// Called by LocalizationManager when the language changes; it re-reads the caption from
        /// resources.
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
            ((PendingsSettingsView)SettingsView).Show();
        }

        private void OnSettingsExport()
        {
            // Export writes the summary items first and then the column layout into the view
            // model's settings.
            ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
            SaveGridColumnsToSettings();
        }

        private void OnSettingsImport()
        {
            // Import applies the columns first and then the summary items from the settings.
            LoadGridColumnsFromSettings();
            Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
        }

        private void LoadGridColumnsFromSettings()
        {
            // Creates GridSettings when it is missing; Columns is not created here and is passed
            // to the helper as it is.
            ViewModel.Settings.GridSettings ??= new GridSettingsModel();
            GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void SaveGridColumnsToSettings()
        {
            // Creates Columns when it is null, but it needs GridSettings to already exist, as
            // LoadGridColumnsFromSettings ensures on first load.
            ViewModel.Settings.GridSettings.Columns ??= new();
            GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
        }

        private void OnDispose()
        {
            // Saves the column layout when the view model is disposed, so that column changes
            // persist.
            SaveGridColumnsToSettings();
        }

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
            {
                return;
            }

            // The resource is read on every call, so the caption follows the current culture.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.Pendings;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadGridColumnsFromSettings();

            Loaded -= OnLoaded;
        }

        /// <summary>
        /// Runs on any IsEnabled change, to either true or false. It clears hot keys, leaves
        /// localization, ends the bus subscription, detaches the view model events and disposes the
        /// settings view. It then removes itself, so it runs only once.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CommandBindings.Clear();

            LocalizationManager.Instance.Remove(this);
            Subscriptions.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            UnsubscribeViewModelEvents();
            ((PendingsSettingsView)SettingsView).Dispose();
        }


        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowColumnChooser();
        }

        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            Grid.View.ShowFilterEditor(null);
        }

        private void ShowFastReplace(object sender, RoutedEventArgs e)
        {
            ViewModel.ShowFastReplace();
        }

        private void CancelPendingOnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // A double click cancels the selected pending order only when the global trading
            // setting allows it; otherwise it does nothing.
            if (GlobalSettingsManager.Instance.TradingSettings.CancelPendingsOnDoubleClick)
            {
                ViewModel.CancelPendingOrder();
            }
        }

        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            // The default name is built from the current date as two-digit day, month and year,
            // for example Pendings_dd_MM_yy.
            var saveFileDialog = new SaveFileDialog
            {
                FileName = $@"Pendings_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = @"PendingsFile file (.xls)|*.xls"
            };

            // CreateDirectory does nothing when the folder already exists; the catalog then gives
            // its absolute path for the dialog.
            System.IO.Directory.CreateDirectory(Constants.MyDocumentsPath);
            saveFileDialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(Constants.MyDocumentsPath, "*").FullPath;
            var result = saveFileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and both null and false mean the user cancelled.
            if (result != true)
            {
                return;
            }
            try
            {
                Table.ExportToXls(saveFileDialog.FileName);
            }
            catch (Exception ex)
            {
                // Export failures are shown to the user as a message box with the exception text
                // instead of being rethrown.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Table_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Ignores clicks raised by anything other than a TableView.
            if (!(sender is TableView table))
            {
                return;
            }

            // Maps the clicked visual element to a grid location; clicks on headers or empty space
            // have InRow false and are ignored.
            var hitInfo = table.CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hitInfo.InRow)
            {
                var rowElement = table.GetRowElementByRowHandle(hitInfo.RowHandle);
                // The row element's DataContext is RowData, whose Row is the bound record; rows
                // that are not pending orders give null and stop here.
                var pendingOrderRecord = ((RowData)rowElement.DataContext).Row as PendingOrderRecordProxy;

                if (pendingOrderRecord == null)
                {
                    return;
                }

                PreviousSymbol = pendingOrderRecord.Symbol;

                // A LinkedSlotId equal to its default means the view is not linked, and then no
                // symbol is broadcast.
                if (ViewModel.LinkedSlotId != default)
                {
                    // Sends the clicked symbol with the slot id and this view model, so other
                    // views can change to that symbol.
                    MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(pendingOrderRecord.Symbol, ViewModel.LinkedSlotId, ViewModel));
                }
            }
        }

    }
}
#pragma warning restore 1591
