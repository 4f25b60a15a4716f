namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    using Platform.Shared.Interfaces;

    /// <summary>
    /// The futures accounts linked to the privileged users (administrators and managers).
    /// </summary>
    public interface IFuturesAdminAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
