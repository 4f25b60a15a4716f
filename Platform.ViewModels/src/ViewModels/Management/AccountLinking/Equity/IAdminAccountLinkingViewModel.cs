using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    /// <summary>
    /// The equity accounts linked to the privileged users (administrators and managers).
    /// </summary>
    public interface IAdminAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
