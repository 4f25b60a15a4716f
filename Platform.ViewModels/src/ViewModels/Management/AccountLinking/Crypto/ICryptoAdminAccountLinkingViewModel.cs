using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    /// <summary>
    /// The crypto accounts linked to the privileged users (administrators and managers).
    /// </summary>
    public interface ICryptoAdminAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
