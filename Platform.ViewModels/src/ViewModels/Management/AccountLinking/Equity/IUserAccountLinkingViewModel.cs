using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    /// <summary>
    /// The equity accounts linked to the regular users.
    /// </summary>
    public interface IUserAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
