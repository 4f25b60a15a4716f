/*
 * Runs the tickers grid panel. It hands the settings view's view model to the tickers view model
 * as a component, and it restores the grid's column layout from the view model's settings on first
 * load and on import. It saves that layout on export and when the view model disposes. The hosting
 * LayoutPanel arrives through the message bus and is kept so the caption can be re-localized
 * later. The first IsEnabledChanged event unhooks everything.
 */
namespace Platform.Wpf.Views.Utility.Tickers;

using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Utility;
using Platform.ViewModels.ViewModels.Utility.Tickers;
using Platform.Localization;
using Platform.Localization.Properties;
using ReactiveUI;
using Platform.Shared.Settings;
using DevExpress.Xpf.Docking;
using Platform.Shared.Interfaces;

[Export(typeof(IViewFor<ITickersViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class TickersView : UserControl, IViewFor<ITickersViewModel>, IActivatableView, ILocalizable
{
    /// <summary>
    /// This stays null until a matching panel message arrives, and UpdateTitle does nothing until
    /// then.
    /// </summary>
    private LayoutPanel LayoutPanel { get; set; }

    private IViewFor<ITickersSettingsViewModel> SettingsView { get; }

    public ITickersViewModel ViewModel { get; set; }

    private IDisposable Subscribtion { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ITickersViewModel)value;
    }

    [ImportingConstructor]
    public TickersView(ITickersViewModel viewModel, IViewFor<ITickersSettingsViewModel> settingsView)
    {
        InitializeComponent();
        LocalizationManager.Instance.Register(this);

        SettingsView = settingsView;

        ViewModel = viewModel;
        DataContext = ViewModel;
        // If the settings view model does not implement IComponent, the "as" cast passes null to
        // AddComponent.
        ViewModel.AddComponent(settingsView.ViewModel as IComponent);

        IsEnabledChanged += OnIsEnabledChanged;
        Loaded += OnLoaded;

        SubscribeViewModelEvents();

        Subscribtion = MessageBus.Current.Listen<LayoutPanel>()
            .Subscribe(panel =>
            {
                if (panel == null)
                    return;

                if (!Equals(panel.Content, this))
                    return;

                LayoutPanel = panel;

                UpdateTitle();

            });

        // The grid starts out grouped by the Favorites column in descending order.
        Grid.GroupBy(Favorites, DevExpress.Data.ColumnSortOrder.Descending, false);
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
    /// The injected settings view must be a TickersSettingsView, or this cast throws
    /// InvalidCastException.
    /// </summary>
    private void ShowSettings()
    {
        ((TickersSettingsView)SettingsView).Show();
    }

    /// <summary>
    /// Like the news view, the first IsEnabled change tears down localization, the bus subscription
    /// and the view-model events.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        LocalizationManager.Instance.Remove(this);
        IsEnabledChanged -= OnIsEnabledChanged;
        Subscribtion?.Dispose();
        UnsubscribeViewModelEvents();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        LoadGridColumnsFromSettings();
        // The handler detaches itself because Loaded can fire again when the control is re-hosted.
        // Otherwise a later load would reapply the saved layout over the current one.
        Loaded -= OnLoaded;
    }

    private void OnSettingsExport()
    {
        SaveGridColumnsToSettings();
    }

    private void OnSettingsImport()
    {
        LoadGridColumnsFromSettings();
    }

    private void LoadGridColumnsFromSettings()
    {
        // GridSettings is created when missing, but its Columns list is passed through as it
        // stands.
        if (ViewModel.Settings.GridSettings == null)
            ViewModel.Settings.GridSettings = new ();

        Platform.Wpf.Shared.Helpers.GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    private void SaveGridColumnsToSettings()
    {
        // GridSettings is expected to already exist here, since loading creates it. Only a missing
        // Columns list is created before the grid writes its columns into it.
        if (ViewModel.Settings.GridSettings.Columns == null)
            ViewModel.Settings.GridSettings.Columns = new ();

        Platform.Wpf.Shared.Helpers.GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    public void Localize()
    {
        UpdateTitle();
    }

    private void UpdateTitle()
    {
        // Before the hosting panel is known, there is no caption to set.
        if (LayoutPanel == null)
            return;

        LayoutPanel.Caption = Platform.Localization.Properties.Resources.AvailableCryptoCurrencies;
    }

    /// <summary>
    /// The column layout is saved when the view model announces disposal, so it survives the panel
    /// being closed.
    /// </summary>
    private void OnDispose()
    {
        SaveGridColumnsToSettings();
    }

    private void Favorites_OnChecked(object sender, RoutedEventArgs e)
    {
        // The empty Begin/End pair makes the grid process its data again, so the Favorites
        // grouping follows the changed check state.
        Grid.BeginDataUpdate();
        Grid.EndDataUpdate();
    }

    private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
    {
        Grid.View.ShowColumnChooser();
    }
}
