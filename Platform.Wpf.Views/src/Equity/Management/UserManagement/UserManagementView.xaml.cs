/*
 * Hosts the user and admin management controls inside a docked layout panel and keeps that panel's
 * caption localized. The constructor adds both child view models as components of its own view
 * model and places the two controls in their containers. A MessageBus listener picks out the
 * LayoutPanel whose content is this view and stores it for caption updates, and Localize reuses
 * that same update. A change of IsEnabled tears everything down once.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using ReactiveUI;
using System.Windows;
using DevExpress.Xpf.Docking;
using Platform.ViewModels.ViewModels.Management.UserManagement;
using System.Windows.Controls;
using System.Windows.Markup;
using Platform.Localization;

namespace Platform.Wpf.Views.Equity.Management.UserManagement
{
    [Export(typeof(IViewFor<IUserManagementViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserManagementView : UserControl, IViewFor<IUserManagementViewModel>, IActivatableView, ILocalizable
    {
        private const string Title = "User Management";

        /// <summary>
        /// Holds the message-bus subscription so that the IsEnabled handler can dispose it.
        /// </summary>
        private IDisposable Subscriptions { get; }

        private IViewFor<IUserManagementControlViewModel> UserManagementControl { get; }
        private IViewFor<IAdminManagementControlViewModel> AdminManagementControl { get; }

        /// <summary>
        /// Null until a matching panel arrives on the message bus.
        /// </summary>
        private LayoutPanel LayoutPanel { get; set; }

        public IUserManagementViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IUserManagementViewModel)value;
        }

        [ImportingConstructor]
        public UserManagementView(IUserManagementViewModel viewModel,
                                  IViewFor<IUserManagementControlViewModel> userManagementControl,
                                  IViewFor<IAdminManagementControlViewModel> adminManagementControl)
        {
            InitializeComponent();

            LocalizationManager.Instance.Register(this);

            UserManagementControl = userManagementControl;
            AdminManagementControl = adminManagementControl;

            ViewModel = viewModel;
            DataContext = ViewModel;
            ViewModel.AddComponent(UserManagementControl.ViewModel);
            ViewModel.AddComponent(AdminManagementControl.ViewModel);

            AdminContainer.Content = AdminManagementControl;
            UserContainer.Content = UserManagementControl;

            var layoutPanelSubscriptions = MessageBus.Current.Listen<LayoutPanel>().Subscribe(panel =>
            {
                if (panel is null)
                {
                    return;
                }

                // Panels published for other views are ignored. Only the panel whose content is
                // this instance is kept.
                if (!Equals(panel.Content, this))
                {
                    return;
                }

                LayoutPanel = panel;
                UpdateTitle();
            });

            IsEnabledChanged += OnIsEnabledChanged;

            Subscriptions = new CompositeDisposable
            {
                layoutPanelSubscriptions
            };
        }

        private void UpdateTitle()
        {
            if (LayoutPanel is null)
            {
                return;
            }

            // A null resource string falls back to an empty one, so the caption is never set to
            // null.
            LayoutPanel.Caption = Platform.Localization.Properties.Resources.UserManagement ?? "";
        }

        public void Localize()
        {
            UpdateTitle();
        }

        /// <summary>
        /// This runs on any IsEnabled change, in either direction. It removes itself, so the
        /// cleanup of localization, the bus subscription and both child controls happens only once.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LocalizationManager.Instance.Remove(this);
            Subscriptions?.Dispose();
            IsEnabledChanged -= OnIsEnabledChanged;
            ((UserManagementControl)UserManagementControl).Dispose();
            ((AdminManagementControl)AdminManagementControl).Dispose();
        }
    }
}
