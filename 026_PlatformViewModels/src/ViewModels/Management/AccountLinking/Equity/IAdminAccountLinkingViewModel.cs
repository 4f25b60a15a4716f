namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    using Platform.Shared.Interfaces;

    /// <summary>
    /// The equity accounts linked to the privileged users (administrators and managers).
    /// </summary>
    public interface IAdminAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
