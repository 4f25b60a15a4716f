namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    using Platform.Shared.Interfaces;

    /// <summary>
    /// The futures accounts linked to the regular users.
    /// </summary>
    public interface IFuturesUserAccountLinkingViewModel : IComponent, IAccountLinkingViewModelWindowsBase
    {
    }
}
