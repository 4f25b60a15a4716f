using System;

using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.UserManagement
{
    /// <summary>
    /// The privileged users (administrators and managers): the view opens the change password dialog (attached through AddComponent) for
    /// the selected user on OpenChangePasswordView.
    /// </summary>
    public interface IAdminManagementControlViewModel : IComponent
    {
        event Action OpenChangePasswordView;

        void SetupSelectedUser();
    }
}
