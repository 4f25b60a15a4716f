using System;

using DradaLix.Platform.Models.UserInformation;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.UserManagement.PasswordChange
{
    /// <summary>
    /// The change password dialog, opened from the user management controls and from the shell
    /// (for the signed-in user).
    /// </summary>
    public interface IChangePasswordViewModel : IComponent
    {
        /// <summary>
        /// Asks the view to close the dialog.
        /// </summary>
        event Action OnClose;

        /// <summary>
        /// The new password, typed twice (the view's password boxes hand them over).
        /// </summary>
        string NewPassword { get; set; }

        string ConfirmPassword { get; set; }

        /// <summary>
        /// Makes the user the one whose password the dialog changes.
        /// </summary>
        void HandleMessage(UserInfoRecordModel user);
    }
}
