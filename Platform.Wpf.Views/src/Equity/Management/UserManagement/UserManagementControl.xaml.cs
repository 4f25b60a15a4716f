/*
 * Hosts the regular user-management view model and shows a password-change dialog when that view
 * model raises OpenChangePasswordView. Construction links the password view's view model in as a
 * component, wires the event and sets up the selected user. Dispose detaches the event and
 * disposes the password view. Because MEF creates a new part for each import, this control gets
 * its own ChangePasswordView instance.
 */
using System.ComponentModel.Composition;
using ReactiveUI;
using System.Windows.Controls;
using Platform.ViewModels.ViewModels.Management.UserManagement;
using Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange;

namespace Platform.Wpf.Views.Equity.Management.UserManagement
{
    [Export(typeof(IViewFor<IUserManagementControlViewModel>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserManagementControl : UserControl, IViewFor<IUserManagementControlViewModel>, IActivatableView
    {
        private IViewFor<IChangePasswordViewModel> PasswordChangeView { get; set; }

        public IUserManagementControlViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (IUserManagementControlViewModel)value;
        }

        [ImportingConstructor]
        public UserManagementControl(IUserManagementControlViewModel viewModel, IViewFor<IChangePasswordViewModel> passwordChangeView)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = ViewModel;
            // ChangePasswordView assigns its ViewModel in its constructor, so this value already
            // exists when it is added.
            ViewModel.AddComponent(passwordChangeView.ViewModel);

            PasswordChangeView = passwordChangeView;
            ViewModel.OpenChangePasswordView += ViewModelOnOpenChangePasswordView;
            ViewModel.SetupSelectedUser();
        }

        /// <summary>
        /// Casting to ChangePasswordView, here and in Dispose, fails with InvalidCastException if
        /// another IViewFor export is supplied.
        /// </summary>
        private void ViewModelOnOpenChangePasswordView() => ((ChangePasswordView)PasswordChangeView).Show();

        public void Dispose()
        {
            ViewModel.OpenChangePasswordView -= ViewModelOnOpenChangePasswordView;
            ((ChangePasswordView)PasswordChangeView).Dispose();
        }
    }
}
