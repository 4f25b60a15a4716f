namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    using Platform.Shared.Interfaces;

    /// <summary>
    /// The crypto accounts linked to the regular users.
    /// </summary>
    public interface ICryptoUserAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
