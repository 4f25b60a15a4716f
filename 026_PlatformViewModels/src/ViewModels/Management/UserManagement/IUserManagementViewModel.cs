namespace Platform.ViewModels.ViewModels.Management.UserManagement
{
    using Platform.Shared.Interfaces;
    using Platform.Shared.Models.ViewModels;

    /// <summary>
    /// The user management panel: it hosts the user and the admin management controls.
    /// </summary>
    public interface IUserManagementViewModel : IViewModelBase, IComponent
    {
    }
}
