/*
 * Hosts the futures admin panel, which combines a grid with an injected risk-info view whose view
 * model is added as a component of the panel's view model. The panel's docking caption comes from
 * the LayoutPanel announced on the MessageBus for this instance. The view model's settings import
 * and export events load or save the grid's column layout and total-summary items through
 * ViewModel.Settings. The first IsEnabled change unregisters localization, disposes the bus
 * subscription, detaches the settings handlers and disposes the risk-info view.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Management.AdminPanel.Futures;
using Platform.Wpf.Shared.Extensions;
using Platform.Wpf.Shared.Helpers;
using ReactiveUI;

namespace Platform.Wpf.Views.Futures.FuturesManagement.AdminPanel
{
  [Export(typeof(IViewFor<IFuturesAdminPanelViewModel>))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class FuturesAdminPanelView : IViewFor<IFuturesAdminPanelViewModel>, ILocalizable
  {
    #region Local variables

    private IDisposable Subscriptions { get; }

    #endregion

    #region Properties

    /// <summary>
    /// The view is kept so that teardown can dispose it. It is cast to
    /// FuturesAdminPanelRiskInfoControl there, so any other implementation would throw
    /// InvalidCastException at that point.
    /// </summary>
    private IViewFor<IFuturesAdminPanelRiskInfoViewModel> RiskInfoView { get; }

    #region DockingManager properties

    private LayoutPanel LayoutPanel { get; set; }

    #endregion

    public IFuturesAdminPanelViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
      get { return ViewModel; }
      set { ViewModel = (IFuturesAdminPanelViewModel)value; }
    }

    /// <summary>
    /// The culture is built with useUserOverride false, so it carries the default en-US formats
    /// whatever regional overrides the user has set.
    /// </summary>
    public CultureInfo Culture { get; set; } = new CultureInfo("en-US", false);

    #endregion

    #region Constructor

    [ImportingConstructor]
    public FuturesAdminPanelView(
      IFuturesAdminPanelViewModel viewModel,
      IViewFor<IFuturesAdminPanelRiskInfoViewModel> riskInfoView)
    {
      InitializeComponent();

      LocalizationManager.Instance.Register(this);

      RiskInfoView = riskInfoView;

      ViewModel = viewModel;
      DataContext = ViewModel;
      // The as cast yields null when the risk-info view model is not an IComponent, and that null
      // is what AddComponent then receives.
      ViewModel!.AddComponent(riskInfoView.ViewModel as Platform.Shared.Interfaces.IComponent);

      IsEnabledChanged += OnIsEnabledChanged;

      // Attaches the import and export handlers; UnsubscribeViewModelEvents removes them during
      // teardown.
      SubscribeViewModelEvents();

      RiskInfoContainer.Content = riskInfoView;

      var menuSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
      {
        if (panel == null)
          return;

        // Only the panel whose Content is this instance is kept, so captions of other docked
        // panels are left untouched.
        if (!Equals(panel.Content, this))
          return;

        LayoutPanel = panel;
        UpdateTitle();
      });

      Subscriptions = new CompositeDisposable(menuSubscription);
    }

    #endregion

    #region Methods

    #region UI

    private void UpdateTitle()
    {
      // Without a captured panel there is nothing to retitle, so Localize calls made before
      // docking do nothing.
      if (LayoutPanel == null)
        return;

      // Futures Admin Panel
      LayoutPanel.Caption = @"Futures Admin Panel";
    }

    public void Localize()
    {
      UpdateTitle();
    }

    #endregion

    #region Settings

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

    #endregion

    #region Dispose

    /// <summary>
    /// Runs on the first IsEnabled change in either direction and detaches itself, so each cleanup
    /// step runs only once.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      LocalizationManager.Instance.Remove(this);

      Subscriptions?.Dispose();

      IsEnabledChanged -= OnIsEnabledChanged;

      UnsubscribeViewModelEvents();

      ((FuturesAdminPanelRiskInfoControl)RiskInfoView).Dispose();
    }

    #endregion

    #region ContextMenu

    private void ShowAdditionalColumns(object sender, RoutedEventArgs e)
    {
      // Context-menu handler that opens the grid's column chooser, where hidden columns can be
      // shown again.
      Grid.View.ShowColumnChooser();
    }

    private void ShowCustomFilterEditor(object sender, RoutedEventArgs e)
    {
      Grid.View.ShowFilterEditor(null);
    }

    #endregion

    #region Subgrid Events

    private void GridOnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
      // Sorting is taken over only for the available and initial BP columns, matched by column
      // name. Other columns keep default sorting because Handled stays false. For example, the
      // values 5000 and "Unlimited" become 5000 and double.MaxValue, so Result is -1.
      if (e.Column.Name == AvailableBpColumn.Name || e.Column.Name == InitialBpColumn.Name)
      {
        // Cells showing the text "Unlimited" are treated as double.MaxValue, so they sort after
        // every finite value ascending and before them descending. Any other value is read as a
        // number; a null or non-numeric value would throw here.
        double value1 = String.Equals("Unlimited", e.Value1.ToString())
                          ? double.MaxValue
                          : Convert.ToDouble(e.Value1);
        double value2 = String.Equals("Unlimited", e.Value2.ToString())
                          ? double.MaxValue
                          : Convert.ToDouble(e.Value2);
        e.Result = value1.CompareTo(value2);
        e.Handled = true;
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Columns are saved first, and that step creates GridSettings if it is missing. Then the
    /// summary items are read from the grid's TotalSummary into the settings.
    /// </summary>
    private void OnSettingsExport()
    {
      SaveGridColumnsToSettings();
      ViewModel.Settings.GridSummaryItems = Grid.TotalSummary.GetSummaryItems();
    }

    /// <summary>
    /// Restores the column layout, then applies the summary items that OnSettingsExport stored.
    /// </summary>
    private void OnSettingsImport()
    {
      LoadGridColumnsFromSettings();
      Grid.TotalSummary.UpdateGridSummary(ViewModel.Settings.GridSummaryItems);
    }

    private void LoadGridColumnsFromSettings()
    {
      // An empty GridSettingsModel is created when none is stored, so the read of Columns below
      // always has a settings object to read from.
      if (ViewModel.Settings.GridSettings == null)
        ViewModel.Settings.GridSettings =
          new Platform.Shared.Models.Grid.GridSettingsModel();

      GridHelper.GetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    private void SaveGridColumnsToSettings()
    {
      // Missing grid settings and a null Columns list are both replaced here.
      if (ViewModel.Settings.GridSettings == null)
        ViewModel.Settings.GridSettings =
          new Platform.Shared.Models.Grid.GridSettingsModel();
      if (ViewModel.Settings.GridSettings.Columns == null)
        ViewModel.Settings.GridSettings.Columns =
          new System.Collections.Generic.List<Platform.Shared.Models.Grid.GridColumnSettingsModel>();
      GridHelper.SetGridColumns(ViewModel.Settings.GridSettings.Columns, Grid);
    }

    #endregion

    #endregion
  }
}
