using System;
using System.ComponentModel.Composition;
using System.Reactive;

using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Models.UserInformation;

using Platform.Shared.Interfaces;

using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange
{
    /// <summary>
    /// Changes a user's password through a password change request; the server's result of the
    /// request is shown to the user as a management request notification. The user is the one
    /// handed over by the opener: the selected user of a management control, or the signed-in user
    /// when the shell opens it.
    /// </summary>
    [Export(typeof(IChangePasswordViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ChangePasswordViewModel : ReactiveObject, IChangePasswordViewModel
    {
        #region Constructors

        [ImportingConstructor]
        public ChangePasswordViewModel(AccountManagementRequestService requestService)
        {
            RequestService = requestService;

            var canChange = this.WhenAnyValue(viewModel => viewModel.NewPassword, viewModel => viewModel.ConfirmPassword,
                                              (password, confirmation) => !string.IsNullOrEmpty(password) && password == confirmation);
            ChangePasswordCommand = ReactiveCommand.Create(ChangePassword, canChange);
            CancelCommand = ReactiveCommand.Create(Close);
        }

        #endregion

        #region Events

        public event Action OnClose;

        #endregion

        #region Properties

        [Reactive]
        public string UserName { get; private set; }

        [Reactive]
        public string NewPassword { get; set; }

        [Reactive]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// Sends the new password (typed twice alike) and closes the dialog.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ChangePasswordCommand { get; }

        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        private AccountManagementRequestService RequestService { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The dialog has no parts of its own.
        /// </summary>
        public void AddComponent(IComponent component)
        {
        }

        public void HandleMessage(UserInfoRecordModel user)
        {
            UserName = user.UserName;
        }

        private void ChangePassword()
        {
            RequestService.SendChangePasswordRequest(UserName, NewPassword);
            Close();
        }

        private void Close()
        {
            NewPassword = string.Empty;
            ConfirmPassword = string.Empty;
            OnClose?.Invoke();
        }

        #endregion
    }
}
