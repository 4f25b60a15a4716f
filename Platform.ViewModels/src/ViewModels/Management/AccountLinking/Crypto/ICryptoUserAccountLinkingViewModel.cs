using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    /// <summary>
    /// The crypto accounts linked to the regular users.
    /// </summary>
    public interface ICryptoUserAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
