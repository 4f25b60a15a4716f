/*
 * Hosts the account-linking screen by placing the injected user and admin sub-views in its two
 * containers and registering both sub-view models as components of the parent view model. The
 * docking panel that hosts the control is not injected. It is found later by listening on the
 * ReactiveUI MessageBus for a LayoutPanel whose content is this control. Once found, the panel's
 * caption is set from the localized resources, and Localize repeats this when the language
 * changes. The first IsEnabled change tears the control down.
 */
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Equity;
using ReactiveUI;
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using Resources = Platform.Localization.Properties.Resources;

namespace Platform.Wpf.Views.Equity.Management.AccountLinking
{
    [Export(typeof(IViewFor<IAccountLinkingViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class AccountLinkingView : UserControl, IViewFor<IAccountLinkingViewModel>, ILocalizable
    {
        #region Properties
        private IDisposable Subscriptions { get; }
        private LayoutPanel LayoutPanel { get; set; }

        public IAccountLinkingViewModel ViewModel { get; set; }
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (IAccountLinkingViewModel)value; }
        #endregion Properties

        #region Constructor
        [ImportingConstructor]
        public AccountLinkingView(IAccountLinkingViewModel viewModel, IViewFor<IUserAccountLinkingViewModel> userView,
            IViewFor<IAdminAccountLinkingViewModel> adminView)
        {
            InitializeComponent();
            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;

            DataContext = ViewModel;

            // The admin view model is added before the user view model; both come from the
            // sub-views' own ViewModel properties, so those views must already hold their view
            // models.
            ViewModel.AddComponent(adminView.ViewModel);
            ViewModel.AddComponent(userView.ViewModel);
            
            UserContainer.Content = userView;
            AdminContainer.Content = adminView;

            IsEnabledChanged += OnIsEnabledChanged;

            var panelLazySubscription = MessageBus.Current.Listen<LayoutPanel>()
                .Subscribe(panel =>
                {
                    if (panel == null)
                        return;

                    // The bus delivers every published LayoutPanel to every listener, so panels
                    // hosting other content are ignored here.
                    if (!Equals(panel.Content, this))
                        return;

                    LayoutPanel = panel;
                    UpdateTitle();
                });

            Subscriptions = new CompositeDisposable(panelLazySubscription);
        }
        #endregion Constructor

        #region Methods
        public void Localize()
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            // Until the matching panel message arrives there is nothing to caption, so Localize
            // calls before that point do nothing.
            if (LayoutPanel == null)
                return;

            // The fallback keeps the caption an empty string rather than null when the resource
            // lookup yields null.
            LayoutPanel.Caption = global::Platform.Localization.Properties.Resources.AccountLinking ?? "";
        }

        /// <summary>
        /// Fires on any IsEnabled change, in either direction, and detaches itself, so the teardown
        /// runs once per instance.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions?.Dispose();

            IsEnabledChanged -= OnIsEnabledChanged;
        }
        #endregion
    }
}
