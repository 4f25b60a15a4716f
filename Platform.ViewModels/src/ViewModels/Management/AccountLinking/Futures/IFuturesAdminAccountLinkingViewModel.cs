using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    /// <summary>
    /// The futures accounts linked to the privileged users (administrators and managers).
    /// </summary>
    public interface IFuturesAdminAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
