/*
 * Code-behind for a grid view of crypto positions, exported through MEF and created anew for each
 * import. The constructor binds the view model, attaches the settings view's view model as a
 * component, hooks view-model events, and listens on the ReactiveUI message bus for the docking
 * panel whose content is this view so its caption can be set. It also sets a default filter that
 * hides rows with zero shares. Column layout and summary items move between the grid and
 * ViewModel.Settings on load, import, export and view-model disposal, and any IsEnabled change
 * tears the wiring down once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Reactive.Disposables;
using System.Windows;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.Grid;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Equity.Execution.Positions;
using Platform.ViewModels.ViewModels.Execution.Positions;
using ReactiveUI;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.Positions;

[Export(typeof(IViewFor<CryptoPositionsViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoPositionsView : IViewFor<CryptoPositionsViewModel>, ILocalizable
{
    /// <summary>
    /// en-US culture built with useUserOverride false, so the user's regional overrides in Windows
    /// do not change its formats.
    /// </summary>
    public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

    /// <summary>
    /// Stays null until a panel hosting this view arrives on the bus; UpdateTitle does nothing
    /// before that.
    /// </summary>
    private LayoutPanel LayoutPanel { get; set; }

    private IDisposable Subscriptions { get; }

    private IViewFor<IPositionsSettingsViewModel> SettingsView { get; }

    public CryptoPositionsViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // Casting a value of any other type throws InvalidCastException.
        set => ViewModel = (CryptoPositionsViewModel)value;
    }

    [ImportingConstructor]
    public CryptoPositionsView(CryptoPositionsViewModel viewModel, IViewFor<IPositionsSettingsViewModel> settingsView)
    {
        InitializeComponent();
        LocalizationManager.Instance.Register(this);
        SettingsView = settingsView;
        ViewModel = viewModel;
        DataContext = ViewModel;
        ViewModel.AddComponent(settingsView.ViewModel as IComponent);

        Loaded += OnLoaded;
        IsEnabledChanged += OnIsEnabledChanged;

        SubscribeViewModelEvents();

        // Only the panel whose Content is this exact view is stored, then the caption is updated.
        var messageBusSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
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
        // Runs in the constructor, so any FilterString already present in Settings is replaced by
        // the default.
        SetDefaultFilter();

        // Only the bus subscription is held here; view-model events are unhooked separately.
        Subscriptions = new CompositeDisposable(messageBusSubscription);
    }

    public void Localize() => UpdateTitle();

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
        ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
        SaveGridColumnsToSettings();
    }

    private void OnSettingsImport()
    {
        LoadGridColumnsFromSettings();
        // Columns are restored first, then the summary items from the same settings.
        Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
    }

    private void LoadGridColumnsFromSettings()
    {
        if (ViewModel.Settings.GridSettings == null)
        {
            // GridSettings is created on demand so the later save has an object to write into.
            ViewModel.Settings.GridSettings = new GridSettingsModel();
        }
        GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    private void SaveGridColumnsToSettings()
    {
        // Assumes GridSettings was already set, which LoadGridColumnsFromSettings does on the
        // first Loaded.
        if (ViewModel.Settings.GridSettings.Columns == null)
        {
            ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();
        }
        GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    private void UpdateTitle()
    {
        if (LayoutPanel == null)
        {
            return;
        }
        LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoPositions;
    }

    /// <summary>
    /// When the view model disposes, the grid's column layout is saved into its settings.
    /// </summary>
    private void OnDispose() => SaveGridColumnsToSettings();

    private void SetDefaultFilter()
    {
        // Builds a filter from the Shares column's field name; if it were "Qty" the result is
        // "[Qty] <> 0", which hides rows whose value is zero.
        ViewModel.Settings.FilterString = $"[{Shares.FieldName}] <> 0";
    }

    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
        // The handler removes itself, so this teardown runs only on the first IsEnabled change,
        // whichever way it goes.
        LocalizationManager.Instance.Remove(this);
        Subscriptions.Dispose();
        IsEnabledChanged -= OnIsEnabledChanged;
        UnsubscribeViewModelEvents();
        ((PositionsSettingsView)SettingsView).Dispose();
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
        LoadGridColumnsFromSettings();
        // Unhooked so saved columns are applied only on the first load.
        Loaded -= OnLoaded;
    }

    private void ShowAdditionalColumns(object sender, RoutedEventArgs e) => Grid.View.ShowColumnChooser();

    private void ShowCustomFilterEditor(object sender, RoutedEventArgs e) => Grid.View.ShowFilterEditor(null);

    private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
    {
        var dialog = new SaveFileDialog
        {
            FileName = $"Positions_{DateTime.Now:dd_MM_yy}",
            DefaultExt = ".text",
            Filter = "PositionsFile file (.xls)|*.xls"
        };

        // Ensures the dialog's starting folder exists; it does nothing if the folder is already
        // there.
        Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
        dialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;
        // A null or false dialog result is treated as a cancel.
        if (dialog.ShowDialog() != true)
        {
            return;
        }

        try
        {
            Table.ExportToXls(dialog.FileName);
        }
        catch (Exception ex)
        {
            // Export failures are shown to the user in a plain box rather than thrown.
            MessageBox.Show(ex.Message);
        }
    }
}
