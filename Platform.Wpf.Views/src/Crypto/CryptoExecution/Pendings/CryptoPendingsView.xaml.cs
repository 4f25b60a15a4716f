/*
 * Code-behind for a grid view of pending crypto orders that MEF exports and creates anew for each
 * import. The constructor sets the view model as DataContext, attaches the settings view's view
 * model to it as a component, hooks the view model's events and listens on the ReactiveUI message
 * bus for the docking panel that hosts this view, so the panel's caption can be set and
 * re-localized. Column layout and total-summary items move between the grid and
 * ViewModel.Settings. Columns load on the first Loaded and on import, and are written back on
 * export and when the view model disposes. Any IsEnabled change undoes every registration once and
 * disposes the settings view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Reactive.Disposables;
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Platform.Localization;
using Platform.Shared.Interfaces;
using Platform.Shared.Models.Grid;
using Platform.Shared.Services;
using Platform.Wpf.Shared.Constants;
using Platform.Wpf.Shared.Controls.PlatformMessageBox;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using Platform.Wpf.Views.Equity.Execution.Pendings;
using Platform.ViewModels.ViewModels.Execution.Pendings;
using ReactiveUI;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;

namespace Platform.Wpf.Views.Crypto.CryptoExecution.Pendings;

[Export(typeof (IViewFor<ICryptoPendingsViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoPendingsView : IViewFor<ICryptoPendingsViewModel>, ILocalizable
{
    /// <summary>
    /// Hosting dock panel taken from the message bus; it stays null until a matching panel is
    /// published, and until then UpdateTitle does nothing.
    /// </summary>
    private LayoutPanel LayoutPanel { get; set; }

    private IViewFor<IPendingsSettingsViewModel> SettingsView { get; }

    /// <summary>
    /// Holds the message-bus subscription so OnIsEnabledChanged can end it.
    /// </summary>
    private IDisposable Subscriptions { get; }

    public ICryptoPendingsViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // A value of any other type throws InvalidCastException here; null passes through.
        set => ViewModel = (ICryptoPendingsViewModel)value;
    }

    [ImportingConstructor]
    public CryptoPendingsView(ICryptoPendingsViewModel viewModel, IViewFor<IPendingsSettingsViewModel> settingsView)
    {
        // Must come first: it creates Grid and the Date and Time columns that InitializeSorting
        // and the grid helpers use.
        InitializeComponent();
        LocalizationManager.Instance.Register(this);
        SettingsView = settingsView;
        ViewModel = viewModel;
        DataContext = ViewModel;
        InitializeSorting();
        // The as-cast yields null when the settings view model does not implement IComponent, and
        // that null is passed on unchanged.
        ViewModel.AddComponent(settingsView.ViewModel as IComponent);

        Loaded += OnLoaded;
        IsEnabledChanged += OnIsEnabledChanged;

        SubscribeViewModelEvents();

        // Every LayoutPanel posted on the bus reaches this handler; only the one whose Content is
        // this view instance is kept, so panels hosting other views are ignored.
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

        Subscriptions = new CompositeDisposable(messageBusSubscription);
    }

    public void Localize() => UpdateTitle();

    private bool ShowReplaceConfirmationBox(string s)
    {
        bool res = false;
        // Dispatcher.Invoke runs the delegate synchronously on the UI thread, so res is set before
        // it is returned.
        Dispatcher.Invoke(new Action(() =>
        {
            res = PlatformMessageBox.Show(Platform.Localization.Properties.Resources.MessageFastOrderCaption, s, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }));
        return res;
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
        // Summary items are captured into settings first, then the column layout is written
        // alongside them.
        ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
        SaveGridColumnsToSettings();
    }

    private void OnSettingsImport()
    {
        LoadGridColumnsFromSettings();
        Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
    }

    private void LoadGridColumnsFromSettings()
    {
        // GridSettings is created on demand so the helper has a target, and
        // SaveGridColumnsToSettings later finds it non-null.
        if (ViewModel.Settings.GridSettings == null)
        {
            ViewModel.Settings.GridSettings = new GridSettingsModel();
        }
        GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    private void SaveGridColumnsToSettings()
    {
        // Depends on GridSettings already existing, which LoadGridColumnsFromSettings ensures once
        // the view has loaded or been imported into.
        if (ViewModel.Settings.GridSettings.Columns == null)
        {
            ViewModel.Settings.GridSettings.Columns = new List<GridColumnSettingsModel>();
        }
        GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    /// <summary>
    /// When the view model disposes, the current column layout is saved into its settings.
    /// </summary>
    private void OnDispose() => SaveGridColumnsToSettings();

    private void UpdateTitle()
    {
        if (LayoutPanel == null)
        {
            return;
        }

        LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoPendings;
    }

    private void InitializeSorting()
    {
        // Both date and time descend, so the most recent pending orders are listed first.
        Date.SortOrder = ColumnSortOrder.Descending;
        Time.SortOrder = ColumnSortOrder.Descending;
    }

    private static bool ShowConfirmationBox(string message)
    {
        // The caller's text is placed into the localized question before it is shown.
        var caption = string.Format(Platform.Localization.Properties.Resources.MessageAreYouSureWantToSend, message);
        return PlatformMessageBox.Show(Platform.Localization.Properties.Resources.MessageConfirmationCaption, caption,
            MessageBoxButton.YesNo) == MessageBoxResult.Yes;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        LoadGridColumnsFromSettings();
        // Unhooking means saved columns are applied only on the first Loaded, not each time the
        // view is reloaded.
        Loaded -= OnLoaded;
    }

    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Runs only once because the handler removes itself; it undoes localization, bus,
        // view-model and settings-view wiring.
        LocalizationManager.Instance.Remove(this);
        Subscriptions.Dispose();
        IsEnabledChanged -= OnIsEnabledChanged;
        UnsubscribeViewModelEvents();
        ((PendingsSettingsView)SettingsView).Dispose();
    }

    private void ShowAdditionalColumns(object sender, RoutedEventArgs e) => Grid.View.ShowColumnChooser();

    private void ShowCustomFilterEditor(object sender, RoutedEventArgs e) => Grid.View.ShowFilterEditor(null);

    private void ShowFastReplace(object sender, RoutedEventArgs e) => ViewModel.ShowFastReplace();

    private void CancelPendingOnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
    {
        // With the global setting off, double-clicking a row does nothing.
        if (GlobalSettingsManager.Instance.TradingSettings.CancelPendingsOnDoubleClick)
        {
            ViewModel.CancelPendingOrder();
        }
    }
    
    private void ExportToXls(object sender, RoutedEventArgs routedEventArgs)
    {
        var dialog = new SaveFileDialog
        {
            FileName = $"Pendings_{DateTime.Now:dd_MM_yy}",
            DefaultExt = ".text",
            Filter = "PendingsFile file (.xls)|*.xls"
        };

        // Creating an existing folder does nothing; this ensures the dialog's starting folder
        // exists.
        Directory.CreateDirectory(PlatformConstants.MyDocumentsPath);
        dialog.InitialDirectory = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(PlatformConstants.MyDocumentsPath, "*").FullPath;
        // ShowDialog returns a nullable bool; null or false both mean the user cancelled.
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
            // Export errors are caught and shown with the localized pendings caption instead of
            // escaping the click handler.
            PlatformMessageBox.Show(Platform.Localization.Properties.Resources.CryptoPendings, ex.Message, MessageBoxButton.OK);
        }
    }
}
