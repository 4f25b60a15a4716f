/*
 * Hosts the crypto admin panel grid with an embedded risk info control, keeps the docking panel
 * caption localized, and moves grid layout to and from view model settings. The constructor
 * registers for localization and adds the risk info view model as a component of the panel's view
 * model. It also places the risk info control in RiskInfoContainer, subscribes to the settings
 * import and export events, and listens on the message bus for the LayoutPanel that contains this
 * view. The first change to IsEnabled undoes all of this and disposes the risk info control. A
 * custom sort lets buying-power columns mix numbers with "Unlimited".
 */
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto;
using Platform.Wpf.Shared.Extensions;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Reactive.Disposables;
using System.Windows;
using Platform.Localization;
using Platform.Wpf.Shared.Helpers;
using GridSummaryItem = Platform.Shared.Models.GridSummaryItemModel;

namespace Platform.Wpf.Views.Crypto.CryptoManagement.AdminPanel;

[Export(typeof(IViewFor<ICryptoAdminPanelViewModel>))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public partial class CryptoAdminPanelView : IViewFor<ICryptoAdminPanelViewModel>, ILocalizable
{
    #region Private members

    /// <summary>
    /// Holds the message bus subscription so that teardown can release it with a single Dispose
    /// call.
    /// </summary>
    private IDisposable Subscriptions { get; }

    private IViewFor<ICryptoAdminPanelRiskInfoViewModel> RiskInfoView { get; }

    /// <summary>
    /// Stays null until the message bus delivers the panel that contains this view; until then
    /// UpdateTitle does nothing.
    /// </summary>
    private LayoutPanel LayoutPanel { get; set; }

    #endregion
    #region Public properties

    public ICryptoAdminPanelViewModel ViewModel { get; set; }

    public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

    #endregion
    #region IViewFor implementation

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ICryptoAdminPanelViewModel)value;
    }

    #endregion

    #region Construction

    [ImportingConstructor]
    public CryptoAdminPanelView(ICryptoAdminPanelViewModel viewModel, 
        IViewFor<ICryptoAdminPanelRiskInfoViewModel> riskInfoView)
    {
        InitializeComponent();
        LocalizationManager.Instance.Register(this);

        RiskInfoView = riskInfoView;
        ViewModel = viewModel;
        DataContext = ViewModel;
        // Registers the risk info view model as a component of the panel's view model, so the two
        // are managed together.
        ViewModel.AddComponent(riskInfoView.ViewModel as Platform.Shared.Interfaces.IComponent);
        IsEnabledChanged += OnIsEnabledChanged;

        SubscribeViewModelEvents();

        RiskInfoContainer.Content = riskInfoView;

        // The message bus may deliver panels that hold other views, so only the panel whose
        // Content is this view is kept as the caption target, and null panels are ignored.
        var panelSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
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

        Subscriptions = new CompositeDisposable(panelSubscription);
    }

    #endregion

    private void UpdateTitle()
    {
        if (LayoutPanel == null)
            return;

        // Reads the caption from the current localized resources, which is why Localize can
        // refresh it; a null resource gives an empty caption.
        LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoAdminPanel ?? "";
    }

    public void Localize()
    {
        UpdateTitle();
    }

    private void SubscribeViewModelEvents()
    {
        ViewModel.OnSettingsImport += OnSettingsImport;
        ViewModel.OnSettingsExport += OnSettingsExport;
    }

    private void UnsubscribeViewModelEvents()
    {
        ViewModel.OnSettingsImport -= OnSettingsImport;
        ViewModel.OnSettingsExport -= OnSettingsExport;
    }

    #region Event handlers

    /// <summary>
    /// Runs on any IsEnabled change, whether to true or false, and removes itself, so teardown
    /// happens only once. After it runs, the view no longer gets localization, panel or settings
    /// events, and the risk info control is disposed.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        LocalizationManager.Instance.Remove(this);

        Subscriptions?.Dispose();
        IsEnabledChanged -= OnIsEnabledChanged;
        UnsubscribeViewModelEvents();

        ((CryptoAdminPanelRiskInfoControl)RiskInfoView).Dispose();
    }

    #endregion

    #region Custom filtering

    private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
    {
        // Opens the grid view's column chooser, where hidden columns can be shown.
        Grid.View.ShowColumnChooser();
    }

    private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
    {
        // Opens the grid view's filter editor; the null argument is passed through to
        // ShowFilterEditor.
        Grid.View.ShowFilterEditor(null);
    }

    #endregion

    /// <summary>
    /// Buying-power cells hold either a number or the text "Unlimited"; "Unlimited" sorts as
    /// double.MaxValue, above every finite amount. Example: 500 vs "Unlimited" compares 500 with
    /// double.MaxValue, giving -1. Any other value is read as a number.
    /// </summary>
    private void GridOnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
        // Columns are matched by Name. For every other column Handled stays false, so the grid
        // keeps its default sort.
        if (e.Column.Name == AvailableBpColumn.Name || e.Column.Name == InitialBpColumn.Name)
        {
            var x = string.Equals("Unlimited", e.Value1.ToString()) 
                ? double.MaxValue 
                : Convert.ToDouble(e.Value1);
                
            var y = string.Equals("Unlimited", e.Value2.ToString()) 
                ? double.MaxValue 
                : Convert.ToDouble(e.Value2);

            // double.CompareTo returns a negative, zero or positive value; setting Handled makes
            // the grid use this result.
            e.Result = x.CompareTo(y);
            e.Handled = true;
        }
    }

    #region Import/export settings

    /// <summary>
    /// On export, the column layout is written into GridSettings first, and then the grid's total
    /// summary items are stored.
    /// </summary>
    private void OnSettingsExport()
    {
        SaveGridColumnsToSettings();
        ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
    }

    /// <summary>
    /// On import, the stored columns are applied to the grid first, and then the stored summary
    /// items.
    /// </summary>
    private void OnSettingsImport()
    {
        LoadGridColumnsFromSettings();
        Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
    }

    private void LoadGridColumnsFromSettings()
    {
        // Creates GridSettings when it is missing, so the Columns access below has an object to
        // read from.
        ViewModel.Settings.GridSettings ??= new();
        ViewModel.Settings.GridSettings.Columns
            .GetGridColumns(Grid);
    }

    private void SaveGridColumnsToSettings()
    {
        // Creates an empty column collection when none exists, before the grid's columns are
        // written into it.
        ViewModel.Settings.GridSettings.Columns ??= new();
        ViewModel.Settings.GridSettings.Columns
            .SetGridColumns(Grid);
    }

    #endregion
}
