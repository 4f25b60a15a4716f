/*
 * Points the shared user management control at the privileged users of the user management
 * service; the grid, selection and password change behavior all come from the base.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Management;

namespace Platform.ViewModels.ViewModels.Management.UserManagement
{
    /// <summary>
    /// The privileged users (administrators and managers).
    /// </summary>
    [Export(typeof(IAdminManagementControlViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AdminManagementControlViewModel : UserManagementControlViewModelBase, IAdminManagementControlViewModel
    {
        [ImportingConstructor]
        public AdminManagementControlViewModel(UserManagementService userManagementService)
            : base(userManagementService.AllPrivilegedUsers)
        {
        }
    }
}
