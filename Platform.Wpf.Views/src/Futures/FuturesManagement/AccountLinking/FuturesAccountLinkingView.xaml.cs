/*
 * Hosts the futures account-linking screen. It places the injected user and admin views into their
 * containers and registers both child view models as components of this view's view model. A
 * MessageBus listener picks out the docking LayoutPanel whose content is this view and sets its
 * caption, and Localize sets that caption again on later calls. Localization registration and the
 * bus subscription stay in place until the first IsEnabled change, which removes all of them.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Futures;
using ReactiveUI;
using Platform.Shared.Interfaces;

namespace Platform.Wpf.Views.Futures.FuturesManagement.AccountLinking
{
  [Export(typeof(IViewFor<IFuturesAccountLinkingViewModel>))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class FuturesAccountLinkingView : IViewFor<IFuturesAccountLinkingViewModel>, ILocalizable
  {
    #region Local variables

    /// <summary>
    /// Holds the MessageBus subscription so that OnIsEnabledChanged can dispose it when the view is
    /// torn down.
    /// </summary>
    private IDisposable Subscriptions { get; }
    #endregion

    #region Constructor

    [ImportingConstructor]
    public FuturesAccountLinkingView(IFuturesAccountLinkingViewModel viewModel,
      IViewFor<IFuturesUserAccountLinkingViewModel> userView,
      IViewFor<IFuturesAdminAccountLinkingViewModel> adminView)
    {
      InitializeComponent();

      // Registers this view for Localize callbacks; OnIsEnabledChanged removes the registration.
      LocalizationManager.Instance.Register(this);

      ViewModel = viewModel;
      // XAML bindings in this view resolve against the injected view model through DataContext.
      DataContext = ViewModel;

      // Each child view model is cast to IComponent, so a view model that does not implement it
      // makes the constructor throw InvalidCastException.
      ViewModel!.AddComponent((IComponent)adminView.ViewModel);
      ViewModel.AddComponent((IComponent)userView.ViewModel);

      UserContainer.Content = userView;
      AdminContainer.Content = adminView;

      IsEnabledChanged += OnIsEnabledChanged;

      var menuSubscription = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
      {
        if (panel == null)
          return;

        // Every LayoutPanel published on the bus arrives here, and only the one hosting this exact
        // instance is kept, so panels of other docked views are ignored.
        if (!Equals(panel.Content, this))
          return;

        LayoutPanel = panel;
        UpdateTitle();
      });

      Subscriptions = new CompositeDisposable(menuSubscription);
    }

    #endregion

    #region Properties

    #region DockingManager properties

    private LayoutPanel LayoutPanel { get; set; }

    #endregion

    public IFuturesAccountLinkingViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
      get { return ViewModel; }
      set { ViewModel = (IFuturesAccountLinkingViewModel)value; }
    }

    #endregion

    #region Methods

    #region UI

    public void Localize()
    {
      UpdateTitle();
    }

    private void UpdateTitle()
    {
      // Until the bus has delivered this view's panel, there is no caption to set, so a Localize
      // call made before docking does nothing.
      if (LayoutPanel == null)
        return;

      // Futures Account Linking
      LayoutPanel.Caption = "Futures Account Linking";
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Runs on the first IsEnabled change in either direction and then detaches itself, so the
    /// teardown happens only once.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      LocalizationManager.Instance.Remove(this);

      Subscriptions?.Dispose();

      IsEnabledChanged -= OnIsEnabledChanged;
    }

    #endregion

    #endregion
  }
}
