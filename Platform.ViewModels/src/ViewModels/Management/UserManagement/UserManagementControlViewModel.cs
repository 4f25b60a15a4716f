/*
 * Points the shared user management control at the non-privileged users of the user management
 * service; the grid, selection and password change behavior come from the base.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Management;

namespace Platform.ViewModels.ViewModels.Management.UserManagement
{
    /// <summary>
    /// The regular users.
    /// </summary>
    [Export(typeof(IUserManagementControlViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UserManagementControlViewModel : UserManagementControlViewModelBase, IUserManagementControlViewModel
    {
        [ImportingConstructor]
        public UserManagementControlViewModel(UserManagementService userManagementService)
            : base(userManagementService.AllNonPrivilegedUsers)
        {
        }
    }
}
