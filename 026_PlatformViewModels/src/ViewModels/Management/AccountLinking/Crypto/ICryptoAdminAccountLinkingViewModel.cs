namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    using Platform.Shared.Interfaces;

    /// <summary>
    /// The crypto accounts linked to the privileged users (administrators and managers).
    /// </summary>
    public interface ICryptoAdminAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
