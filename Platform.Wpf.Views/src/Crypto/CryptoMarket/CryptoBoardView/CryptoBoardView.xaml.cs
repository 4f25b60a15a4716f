/*
 * Hosts a crypto quote board grid inside a docking layout panel and connects it to its view model,
 * a modal settings view and the trading hot-key service. The constructor wires command bindings,
 * registers with the hot-key and localization managers, subscribes to view-model events and waits
 * on the message bus for the hosting panel so the caption can be set. Saved grid columns and
 * summaries move between the grid and the view model's settings on load, import, export and
 * dispose. The first IsEnabled change undoes all of this registration, so the view does not work
 * as expected after being re-enabled.
 */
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
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DradaLix.Platform.Crypto.Models.MarketData.Level1;
using Microsoft.Win32;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.Shared.Constants;
using Platform.Shared.Enums;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.Grid;
using Platform.Shared.Models.ViewModels;
using Platform.Shared.Settings.CryptoMarket;
using Platform.ViewModels.ViewModels.Market.Crypto.CryptoBoardView;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Controls.Windows;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.HotKeys;
using Platform.Wpf.Shared.HotKeys.Commands;
using Platform.Wpf.Shared.HotKeys.Extensions;
using Platform.Wpf.Shared.HotKeys.Models;
using Platform.Wpf.Shared.HotKeys.Service;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoMarket.CryptoBoardView;

[Export(typeof(IViewFor<ICryptoBoardViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoBoardView : IViewFor<ICryptoBoardViewModel>, IActivatableView, ILocalizable, ICustomHotKeySupportable
{
    /// <summary>
    /// Created by the composition container with a fresh (non-shared) view model, settings view and
    /// execution service for each board.
    /// </summary>
    [ImportingConstructor]
    public CryptoBoardView(ICryptoBoardViewModel viewModel, IViewFor<ICryptoBoardViewSettingsViewModel> settingsView, HotKeyExecutionService hotKeyExecutionService)
    {
        InitializeComponent();
        InitializeHotKeys();

        HotKeyManager.Instance.RegisterCustomHotKeysSupportableView(this);
        LocalizationManager.Instance.Register(this);

        // ViewModel must be assigned before SubscribeViewModelEvents and the AddComponent call
        // below, since both dereference it.
        ViewModel = viewModel;
        SettingsView = settingsView;
        HotKeyExecutionService = hotKeyExecutionService;

        DataContext = ViewModel;

        // The settings view model is passed through an `as` cast, so a settings view model that is
        // not an IComponent arrives as null.
        ViewModel.AddComponent(settingsView.ViewModel as IComponent);

        Loaded += OnLoaded;
        IsEnabledChanged += OnIsEnabledChanged;

        SubscribeViewModelEvents();

        // Every LayoutPanel published on the bus reaches this handler; only the panel whose
        // Content is this view is kept as the caption target.
        var layoutPanelSubscription = MessageBus.Current.Listen<LayoutPanel>()
            .Subscribe(panel =>
            {
                if (!Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;
                UpdateTitle();
            });

        // Held so OnIsEnabledChanged can dispose the bus subscription together with any others
        // added here.
        Subscriptions = new CompositeDisposable(layoutPanelSubscription);
    }

    private IViewFor<ICryptoBoardViewSettingsViewModel> SettingsView { get; }

    public HotKeyExecutionService HotKeyExecutionService { get; }

    private IDisposable Subscriptions { get; }

    /// <summary>
    /// Starts null despite the initializer, and stays null until the bus delivers the hosting
    /// panel; UpdateTitle checks for this.
    /// </summary>
    private LayoutPanel LayoutPanel { get; set; } = null!;

    public ICryptoBoardViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ICryptoBoardViewModel)value;
    }

    private string PreviousSymbol { get; set; } = string.Empty;

    public CultureInfo Culture { get; set; } = new ("en-US", false);

    /// <summary>
    /// Each trading command maps one-to-one to the matching PlatformCommandId, and each goes
    /// through ExecuteTradingHotKey, so every one acts on the currently selected row.
    /// </summary>
    private void InitializeHotKeys()
    {
        CommandBindings.Add(new CommandBinding(PlatformCommands.MarketBuy, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.MarketBuy);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.MarketSell, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.MarketSell);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.LimitBuy, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.LimitBuy);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.LimitSell, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.LimitSell);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.StopBuy, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.StopBuy);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.StopSell, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.StopSell);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitBuy, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.StopLimitBuy);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.StopLimitSell, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.StopLimitSell);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.CloseAllPositions, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.CloseAllPositions);
        }));

        CommandBindings.Add(new CommandBinding(PlatformCommands.CancelAllPendingOrders, (sender, args) =>
        {
            ExecuteTradingHotKey(PlatformCommandId.CancelAllPendingOrders);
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
    /// Custom hot keys act on ViewModel.Stock.Symbol, not on the selected grid row as the built-in
    /// trading commands do.
    /// </summary>
    public void ApplyCustomHotKeys(List<CustomHotKeyModel> customHotKeys)
    {
        this.UpdateCustomHotKeys(customHotKeys, (parameters, showView) =>
        {
            HotKeyExecutionService.ExecuteCustomHotKey(parameters, ViewModel.Stock.Symbol, showView);
        });
    }

    private void ExecuteTradingHotKey(PlatformCommandId commandId)
    {
        // With no row selected, an empty symbol is passed instead of null.
        HotKeyExecutionService.ExecuteHotKey(TradingType.Crypto, commandId, ViewModel.SelectedRecord?.Symbol ?? string.Empty);
    }

    public void Localize()
    {
        // Only the caption depends on the language here, so rebuilding it is all that localization
        // needs.
        UpdateTitle();
    }

    private void SubscribeViewModelEvents()
    {
        ViewModel.OnDispose += OnDispose;
        ViewModel.UpdateTitle += UpdateTitle;

        ViewModel.ShowSettings += ShowSettings;

        ViewModel.OnSettingsImport += OnSettingsImport;
        ViewModel.OnSettingsExport += OnSettingsExport;
    }

    /// <summary>
    /// Mirrors SubscribeViewModelEvents exactly; a handler added there without a matching removal
    /// here would keep this view reachable from the view model.
    /// </summary>
    private void UnsubscribeViewModelEvents()
    {
        ViewModel.OnDispose -= OnDispose;
        ViewModel.UpdateTitle -= UpdateTitle;

        ViewModel.ShowSettings -= ShowSettings;

        ViewModel.OnSettingsImport -= OnSettingsImport;
        ViewModel.OnSettingsExport -= OnSettingsExport;
    }

    private void ShowSettings()
    {
        ((CryptoBoardViewSettingsView)SettingsView).Show();
    }

    private void OnSettingsExport()
    {
        // Summary items are captured before the columns so both land in the same settings object
        // that is exported.
        ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
        SaveGridColumnsToSettings();
    }

    private void OnSettingsImport()
    {
        // Columns are restored before the summaries, which are attached to the grid's columns.
        LoadGridColumnsFromSettings();
        Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        LoadGridColumnsFromSettings();
        // Detaches itself so later Loaded events do not reapply saved columns over the user's
        // current layout.
        Loaded -= OnLoaded;
    }

    /// <summary>
    /// Any change of IsEnabled, in either direction, runs this full teardown once, because the
    /// handler removes itself.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        CommandBindings.Clear();
        InputBindings.Clear();

        HotKeyManager.Instance.RemoveCustomHotKeysSupportableView(this);
        LocalizationManager.Instance.Remove(this);
        // Disposing ends the bus subscription, so later panel messages no longer update
        // LayoutPanel or the caption.
        Subscriptions.Dispose();
        IsEnabledChanged -= OnIsEnabledChanged;
        UnsubscribeViewModelEvents();
        ((CryptoBoardViewSettingsView)SettingsView).Dispose();
    }

    private void UpdateTitle()
    {
        if (LayoutPanel == null)
        {
            return;
        }

        // The interpolation places a space before the literal ": ", so a stock value S produces
        // "<localized board name> : S".
        LayoutPanel.Caption = $"{Platform.Localization.Properties.Resources.CryptoBoardView} {": "}{ViewModel.Settings.Stock}";
    }

    private void OnDispose()
    {
        // Column layout is written back to settings before the view model finishes disposing, so
        // the user's arrangement is kept.
        SaveGridColumnsToSettings();
    }

    private void LoadGridColumnsFromSettings()
    {
        // Creates an empty settings model when none exists; this is what lets
        // SaveGridColumnsToSettings assume GridSettings is non-null.
        ViewModel.Settings.GridSettings ??= new GridSettingsModel();

        GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    private void SaveGridColumnsToSettings()
    {
        // Only the column list is defaulted here; GridSettings itself is expected to exist already
        // from LoadGridColumnsFromSettings.
        ViewModel.Settings.GridSettings.Columns ??= new List<GridColumnSettingsModel>();

        GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    private void RemoveSelectedItem()
    {
        // Selections that are not CryptoLevel1ExtendedModel, including no selection, are ignored.
        if (Grid.SelectedItem is CryptoLevel1ExtendedModel record)
        {
            ViewModel.RemoveRecord(record);
        }
    }

    private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
    {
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
        // Acts on key release, and only for Delete; every other key passes through untouched.
        if (Key.Delete == e.Key)
        {
            RemoveSelectedItem();
        }
    }

    private void ExportSymbolsToFile(object sender, RoutedEventArgs routedEventArgs)
    {
        var saveFileDialog = new SaveFileDialog
        {
            FileName = $"BoardViewSymbols_{DateTime.Now:dd_MM_yy}",
            DefaultExt = ".txt",
            Filter = "Text file (.txt)|*.txt",
            InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath
        };

        if (saveFileDialog.ShowDialog() != true)
        {
            return;
        }

        try
        {
            // Writes one symbol per line, in grid record order, which is the format
            // ImportSymbolsFromFile reads back.
            List<string> symbols = ViewModel.BoardViewRecords.Select(record => record.Symbol).ToList();

            // Any exception from the file write is swallowed, so the user receives no error
            // message.
            File.WriteAllLines(saveFileDialog.FileName, symbols);
        }
        catch (Exception)
        {
        }
    }

    private void ImportSymbolsFromFile(object sender, RoutedEventArgs routedEventArgs)
    {
        var openFileDialog = new OpenFileDialog
        {
            FileName = $"BoardViewSymbols_{DateTime.Now:dd_MM_yy}",
            DefaultExt = ".txt",
            Filter = "Text file (.txt)|*.txt",
            InitialDirectory = new DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath
        };

        if (openFileDialog.ShowDialog() != true)
        {
            return;
        }

        try
        {
            // Each line is trimmed, but blank lines are kept and passed on as empty strings.
            List<string> symbols = File.ReadAllLines(openFileDialog.FileName).Select(s => s.Trim()).ToList();

            // The whole list goes to the view model in one call; adding the records is left to
            // SubscribeOnSymbols.
            ViewModel.SubscribeOnSymbols(symbols);
        }
        catch (Exception)
        {
        }
    }

    private void FocusLinkMenuItem_Click(object sender, RoutedEventArgs e)
    {
        // The pattern match reads the menu item's checked state after the click toggled it, and
        // passes it as the new link setting.
        if (sender is MenuItem { IsChecked: var isChecked })
        {
            ViewModel.LinkToFocus(isChecked);
        }
    }
}
