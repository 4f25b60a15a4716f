/*
 * Shows a cache of users in a grid and starts a password change for the selected one. The users
 * are bound on the main thread, and the subscription is kept in Subscriptions. The password change
 * view model arrives later through AddComponent. ChangePassword does nothing until both it and a
 * selected user are present; it then hands the user over before asking the view to open the
 * dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;

using DynamicData;

using DradaLix.Platform.Models.UserInformation;

using Platform.Shared.Interfaces;
using Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Management.UserManagement
{
    /// <summary>
    /// A user management control: its users as the manager requests and user updates give them,
    /// and the change of the selected user's password.
    /// </summary>
    public abstract class UserManagementControlViewModelBase : ComponentHostViewModelBase
    {
        #region Constructors

        protected UserManagementControlViewModelBase(IObservableCache<UserInfoRecordModel, string> users)
        {
            // ObserveOn comes before Bind, so the bound collection is changed only on the UI
            // thread.
            Subscriptions.Add(users.Connect()
                                   .ObserveOn(RxApp.MainThreadScheduler)
                                   .Bind(out var boundUsers)
                                   .Subscribe());
            // Users is the read-only view that Bind produced, and it follows the cache as long as
            // the subscription lives.
            Users = boundUsers;

            ChangePasswordCommand = ReactiveCommand.Create(ChangePassword);
        }

        #endregion

        #region Events

        /// <summary>
        /// Asks the view to open the change password dialog.
        /// </summary>
        public event Action OpenChangePasswordView;

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<UserInfoRecordModel> Users { get; }

        [Reactive]
        public UserInfoRecordModel SelectedUser { get; set; }

        /// <summary>
        /// Opens the change password dialog for the selected user.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ChangePasswordCommand { get; }

        private IChangePasswordViewModel PasswordChange { get; set; }

        #endregion

        #region Methods

        public override void AddComponent(IComponent component)
        {
            // Every component still goes to the base; the password change one is also kept here
            // for ChangePassword.
            if (component is IChangePasswordViewModel passwordChange)
            {
                PasswordChange = passwordChange;
            }

            base.AddComponent(component);
        }

        public void SetupSelectedUser()
        {
            if (SelectedUser == null)
            {
                // The first user is picked only when none is selected; on an empty list
                // SelectedUser stays null.
                SelectedUser = Users.FirstOrDefault();
            }
        }

        private void ChangePassword()
        {
            if (SelectedUser == null || PasswordChange == null)
            {
                return;
            }

            // The user is handed over before the event is raised, so the dialog opens already
            // holding that user.
            PasswordChange.HandleMessage(SelectedUser);
            OpenChangePasswordView?.Invoke();
        }

        #endregion
    }
}
