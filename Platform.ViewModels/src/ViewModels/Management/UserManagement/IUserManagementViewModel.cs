using Platform.Shared.Interfaces;
using Platform.Shared.Models.ViewModels;

namespace Platform.ViewModels.ViewModels.Management.UserManagement
{
    /// <summary>
    /// The user management panel: it hosts the user and the admin management controls.
    /// </summary>
    public interface IUserManagementViewModel : IViewModelBase, IComponent
    {
    }
}
