namespace Platform.Wpf.Views.Equity.Execution.Positions
{
    using Microsoft.Win32;
    using Platform.Localization;
    using Platform.Localization.Properties;
    using Platform.ViewModels.ViewModels.Execution.Positions;
    using Platform.Wpf.Shared.Constants;
    using Platform.Wpf.Shared.Extensions;
    using Platform.Wpf.Shared.HotKeys.Commands;
    using Platform.Wpf.Shared.HotKeys.Service;
    using Platform.Wpf.Shared.Helpers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reactive.Disposables;
    using global::Platform.Shared.Settings.Execution;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Platform.Shared.Messages;
    using Platform.Shared.Enums;
    using Platform.Shared.Models.Grid;
    using Platform.Shared.Settings;
    using ReactiveUI;

    using System.ComponentModel.Composition.Hosting;
    using Platform.Shared.Interfaces;

    /// <summary>
    /// The positions view.
    /// </summary>
    [Export(typeof(IViewFor<EquityPositionsViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PositionsView : IViewFor<EquityPositionsViewModel>, ILocalizable
    {
        /// <summary>
        /// Gets or sets the layout panel.
        /// </summary>
        private DevExpress.Xpf.Docking.LayoutPanel LayoutPanel { get; set; }

        /// <summary>
        /// Gets the subscriptions.
        /// </summary>
        private IDisposable Subscriptions { get; }

        /// <summary>
        /// Gets or sets the settings view.
        /// </summary>
        private IViewFor<IPositionsSettingsViewModel> SettingsView { get; }

        /// <summary>
        /// Gets the hot key execution service.
        /// </summary>
        public HotKeyExecutionService HotKeyExecutionService { get; }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        public EquityPositionsViewModel ViewModel { get; set; }

        /// <summary>
        /// Gets or sets view-model binding
        /// </summary>
        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            // Throws InvalidCastException if the assigned object is not an
            // EquityPositionsViewModel; null passes through.
            set { ViewModel = (EquityPositionsViewModel)value; }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

        /// <summary>
        /// Gets or sets the previous symbol.
        /// </summary>
        private string PreviousSymbol { get; set; } = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionsView"/> class.
        /// </summary>
        /// <param name="viewModel">
        /// The settings view model.
        /// </param>
        /// <param name="settingsView">
        /// The settings view.
        /// </param>
        /// <param name="hotKeyExecutionService">The hot key execution service.</param>
        [ImportingConstructor]
        public PositionsView(EquityPositionsViewModel viewModel, IViewFor<IPositionsSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
        {
            // InitializeComponent must run first: the hot keys, SetDefaultFilter and the grid
            // handlers below read named elements such as Shares and Grid that only exist after it.
            this.InitializeComponent();
            this.InitializeHotKeys();
            LocalizationManager.Instance.Register(this);

            this.SettingsView = settingsView;
            this.HotKeyExecutionService = hotKeyExecutionService;
            this.ViewModel = viewModel;
            this.DataContext = this.ViewModel;

            // The settings view's model is registered as a component of this view model; the "as"
            // cast yields null when it does not implement IComponent.
            this.ViewModel.AddComponent(settingsView.ViewModel as IComponent);
            this.Loaded += this.OnLoaded;
            this.IsEnabledChanged += this.OnIsEnabledChanged;
            this.SubscribeViewModelEvents();
            // Runs after ViewModel is assigned, because it writes into ViewModel.Settings.
            this.SetDefaultFilter();

            // Every positions view listens to the same LayoutPanel broadcast, so each one keeps
            // only the panel that hosts it.
            var subscriptionLayoutPanel = MessageBus.Current.Listen<DevExpress.Xpf.Docking.LayoutPanel>().Subscribe(
                panel =>
                {
                    if (panel == null)
                    {
                        return;
                    }

                    // Panels hosting other views, including other instances of this view, are
                    // ignored here.
                    if (!Equals(panel.Content, this))
                    {
                        return;
                    }

                    this.LayoutPanel = panel;
                    // The caption is set as soon as the hosting panel is known, since Localize
                    // only updates it once LayoutPanel is set.
                    this.UpdateTitle();
                });

            // Disposed in OnIsEnabledChanged, which ends the MessageBus listener.
            this.Subscriptions = new CompositeDisposable(subscriptionLayoutPanel);
        }

        /// <summary>
        /// Initializes the hot keys.
        /// </summary>
        private void InitializeHotKeys()
        {
            // Every hot key routes through ExecuteTradingHotKey, so all of them run against the
            // Equity trading type.
            this.CommandBindings.Add(new CommandBinding(
                PlatformCommands.CloseAllPositions,
                (sender, args) => { this.ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions); }));

            this.CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelAllPendingOrders,
                (sender, args) => { this.ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders); }));

            this.CommandBindings.Add(new CommandBinding(
                PlatformCommands.CloseAllPositionAndCancelPendingOrders,
                (sender, args) => { this.ExecuteTradingHotKey(PlatformCommandId.CloseAllPositionsAndCancelAllPendingOrders); }));

            this.CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelFirstPendingOrder,
                (sender, args) => { this.ExecuteTradingHotKey(PlatformCommandId.CancelFirstPendingOrder); }));

            this.CommandBindings.Add(new CommandBinding(
                PlatformCommands.CancelLastPendingOrder,
                (sender, args) => { this.ExecuteTradingHotKey(PlatformCommandId.CancelLastPendingOrder); }));
        }

        /// <summary>
        /// Executes the trading hot key.
        /// </summary>
        /// <param name="commandId">The command identifier.</param>
        private void ExecuteTradingHotKey(PlatformCommandId commandId)
        {
            this.HotKeyExecutionService.ExecuteHotKey(TradingType.Equity, commandId);
        }

        /// <summary>
        /// Performs localization.
        /// </summary>
        public void Localize()
        {
            this.UpdateTitle();
        }

        /// <summary>
        /// Subscribes the view model events.
        /// </summary>
        private void SubscribeViewModelEvents()
        {
            this.ViewModel.OnDispose += this.OnDispose;
            this.ViewModel.ShowSettings += this.ShowSettings;
            this.ViewModel.OnSettingsImport += this.OnSettingsImport;
            this.ViewModel.OnSettingsExport += this.OnSettingsExport;
        }

        /// <summary>
        /// Unsubscribes the view model events.
        /// </summary>
        private void UnsubscribeViewModelEvents()
        {
            this.ViewModel.OnDispose -= this.OnDispose;
            this.ViewModel.ShowSettings -= this.ShowSettings;
            this.ViewModel.OnSettingsImport -= this.OnSettingsImport;
            this.ViewModel.OnSettingsExport -= this.OnSettingsExport;
        }

        /// <summary>
        /// Shows the settings.
        /// </summary>
        private void ShowSettings()
        {
            ((PositionsSettingsView)this.SettingsView).Show();
        }

        /// <summary>
        /// Called when [settings export].
        /// </summary>
        private void OnSettingsExport()
        {
            // Summary items are captured before the columns, so both are in Settings when the
            // export reads it.
            this.ViewModel.Settings.GridSummaryItems = this.Grid.TotalSummary.GetSummaryItems();
            this.SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Called when [settings import].
        /// </summary>
        private void OnSettingsImport()
        {
            // Columns are applied before the summary, so the summary items are set on a grid that
            // already has the imported columns.
            this.LoadGridColumnsFromSettings();
            this.Grid.TotalSummary.UpdateGridSummary(this.ViewModel.Settings.GridSummaryItems);
        }

        /// <summary>
        /// Loads the grid columns from settings.
        /// </summary>
        private void LoadGridColumnsFromSettings()
        {
            // A missing GridSettings is replaced with an empty model so that GetGridColumns always
            // receives a Columns collection to read.
            if (this.ViewModel.Settings.GridSettings == null)
            {
                this.ViewModel.Settings.GridSettings = new GridSettingsModel();
            }

            GridHelper.GetGridColumns(this.ViewModel.Settings.GridSettings.Columns, this.Grid);
        }

        /// <summary>
        /// Saves the grid columns to settings.
        /// </summary>
        private void SaveGridColumnsToSettings()
        {
            // This assumes GridSettings itself is not null. Only the Columns list is created here
            // when it is missing.
            if (this.ViewModel.Settings.GridSettings.Columns == null)
            {
                this.ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();
            }

            GridHelper.SetGridColumns(this.ViewModel.Settings.GridSettings.Columns, this.Grid);
        }

        /// <summary>
        /// Updates the title.
        /// </summary>
        private void UpdateTitle()
        {
            if (this.LayoutPanel == null)
            {
                return;
            }

            this.LayoutPanel.Caption = Platform.Localization.Properties.Resources.Positions;
        }

        /// <summary>
        /// Called when [dispose].
        /// </summary>
        private void OnDispose()
        {
            this.SaveGridColumnsToSettings();
        }

        /// <summary>
        /// Sets the default filter.
        /// </summary>
        private void SetDefaultFilter()
        {
            // The filter hides rows whose Shares value is 0, so flat positions are not shown by
            // default. With the column's FieldName "Shares", it reads "[Shares] <> 0".
            this.ViewModel.Settings.FilterString = "[" + this.Shares.FieldName + "] <> 0";
        }

        /// <summary>
        /// Called when [is enabled changed].
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="dependencyPropertyChangedEventArgs">
        /// The dependency property changed event args.
        /// </param>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Any IsEnabled change, in either direction, runs the full teardown. The handler
            // detaches itself, so the teardown runs at most once, and the hot keys no longer
            // respond after it.
            this.CommandBindings.Clear();
            LocalizationManager.Instance.Remove(this);
            this.Subscriptions.Dispose();
            this.IsEnabledChanged -= this.OnIsEnabledChanged;
            this.UnsubscribeViewModelEvents();
            ((PositionsSettingsView)this.SettingsView).Dispose();
        }

        /// <summary>
        /// Handles the loaded event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="routedEventArgs">
        /// The routed event args.
        /// </param>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Columns are restored on the first Load only; the handler then removes itself, so
            // later re-loads keep the grid as the user left it.
            this.LoadGridColumnsFromSettings();

            this.Loaded -= this.OnLoaded;
        }

        /// <summary>
        /// Additionals the columns click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
        {
            this.Grid.View.ShowColumnChooser();
        }

        /// <summary>
        /// Shows the custom filter editor.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
        {
            this.Grid.View.ShowFilterEditor(null);
        }

        private void ClosePosition(object sender, RoutedEventArgs e)
        {
            ViewModel.ClosePosition();
        }

        /// <summary>
        /// Handles the export to XLS event.
        /// </summary>
        /// <param name="sender">The sender from event.</param>
        /// <param name="routedEventArgs">The arguments for event.</param>
        private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
        {
            var saveFileDialog = new SaveFileDialog
            {
                FileName = $"Positions_{DateTime.Now:dd_MM_yy}",
                DefaultExt = ".xls",
                Filter = "PositionsFile file (.xls)|*.xls"
            };

            // The folder is created first so the dialog's initial directory exists even on first
            // use.
            Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
            saveFileDialog.InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;

            var result = saveFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so both cancel (false) and null end the export
            // here.
            if (result != true)
            {
                return;
            }

            try
            {
                this.Table.ExportToXls(saveFileDialog.FileName);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Table_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks on headers or empty space fail the InRow check and do nothing.
            if (!(sender is DevExpress.Xpf.Grid.TableView view)) return;
            DevExpress.Xpf.Grid.TableViewHitInfo hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);

            if (!hitInfo.InRow) return;

            DradaLix.Platform.Equity.Models.Proxy.PositionRecordProxy proxy = ((DevExpress.Xpf.Grid.RowData)view.GetRowElementByRowHandle(hitInfo.RowHandle).DataContext).Row as DradaLix.Platform.Equity.Models.Proxy.PositionRecordProxy;

            if (proxy is null) return;

            // PreviousSymbol is updated on every row click, even when the view is not linked.
            this.PreviousSymbol = proxy.Symbol;
            // A LinkedSlotId of 0 means the view is not linked, so the symbol is not broadcast.
            if (this.ViewModel.LinkedSlotId != 0)
                MessageBus.Current.SendMessage(new EquityViewSymbolUpdateMessage(proxy.Symbol, this.ViewModel.LinkedSlotId, this.ViewModel));
        }
    }
}
