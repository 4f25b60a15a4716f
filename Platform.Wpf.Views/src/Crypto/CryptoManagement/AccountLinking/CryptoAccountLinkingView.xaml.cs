/*
 * Hosts the user and admin account-linking sub-views inside one docking panel. It registers their
 * view models as components of its own view model and places each view in its XAML container. Like
 * the trades view, it listens on the message bus for the LayoutPanel whose Content is this
 * control. It then sets that panel's caption from localized resources, and sets it again each time
 * the language changes. The first IsEnabled change unregisters localization and disposes the bus
 * subscription.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using Platform.Localization;
using Platform.Localization.Properties;
using Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto;
using ReactiveUI;

namespace Platform.Wpf.Views.Crypto.CryptoManagement.AccountLinking
{
    /// <summary>
    /// Interaction logic for CryptoAccountLinkingView.xaml
    /// </summary>
    [Export(typeof(IViewFor<ICryptoAccountLinkingViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CryptoAccountLinkingView : UserControl, IViewFor<ICryptoAccountLinkingViewModel>, ILocalizable
    {
        #region Properties

        private IDisposable Subscriptions { get; }

        private LayoutPanel LayoutPanel { get; set; }

        public ICryptoAccountLinkingViewModel ViewModel { get; set; }

        object? IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (ICryptoAccountLinkingViewModel)value;
        }

        #endregion

        #region Constructors
        [ImportingConstructor]
        public CryptoAccountLinkingView(ICryptoAccountLinkingViewModel viewModel, IViewFor<ICryptoUserAccountLinkingViewModel> userView, IViewFor<ICryptoAdminAccountLinkingViewModel> adminView)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            ViewModel = viewModel;
            DataContext = ViewModel;

            // The admin view model is added before the user view model, so they appear in the
            // parent's component list in that order.
            ViewModel.AddComponent(adminView.ViewModel);
            ViewModel.AddComponent(userView.ViewModel);

            UserContainer.Content = userView;
            AdminContainer.Content = adminView;

            IsEnabledChanged += OnIsEnabledChanged;

            // Each published panel reaches every listener. Only the panel whose Content is this
            // exact instance is kept.
            var subscription1 = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel == null)
                    return;

                if (!ReferenceEquals(panel.Content, this))
                    return;

                LayoutPanel = panel;

                UpdateTitle();
            });

            Subscriptions = new CompositeDisposable(subscription1);
        }

        #endregion

        #region ILocalizable

        public void Localize()
        {
            UpdateTitle();
        }

        #endregion

        #region Private Methods

        private void UpdateTitle()
        {
            if (LayoutPanel == null)
                return;

            // Falls back to an empty caption if the resource lookup returns null.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.CryptoAccountLinking ?? "";
        }

        /// <summary>
        /// Removes itself as a handler, so the cleanup runs only on the first enabled-state change.
        /// </summary>
        private void OnIsEnabledChanged(object? sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions?.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
        }

        #endregion
    }
}
