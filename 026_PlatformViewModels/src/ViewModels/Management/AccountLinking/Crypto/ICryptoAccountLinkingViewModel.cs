namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    using Platform.Shared.Interfaces;
    using Platform.Shared.Models.ViewModels;

    /// <summary>
    /// The crypto account linking panel: it hosts the user and the admin linking controls.
    /// </summary>
    public interface ICryptoAccountLinkingViewModel : IViewModelBase, IComponent
    {
    }
}
