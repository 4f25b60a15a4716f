using Platform.Shared.Interfaces;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    /// <summary>
    /// The futures accounts linked to the regular users.
    /// </summary>
    public interface IFuturesUserAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
