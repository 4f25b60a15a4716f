namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    using Platform.Shared.Interfaces;

    /// <summary>
    /// The equity accounts linked to the regular users.
    /// </summary>
    public interface IUserAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
