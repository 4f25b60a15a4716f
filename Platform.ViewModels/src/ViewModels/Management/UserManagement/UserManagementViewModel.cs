using System.ComponentModel.Composition;

namespace Platform.ViewModels.ViewModels.Management.UserManagement
{
    /// <summary>
    /// The user management panel; its view attaches the user and admin management controls.
    /// </summary>
    [Export(typeof(IUserManagementViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UserManagementViewModel : ComponentHostViewModelBase, IUserManagementViewModel
    {
    }
}
