using Platform.Shared.Interfaces;
using Platform.Shared.Models.ViewModels;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    /// <summary>
    /// The crypto account linking panel: it hosts the user and the admin linking controls.
    /// </summary>
    public interface ICryptoAccountLinkingViewModel : IViewModelBase, IComponent
    {
    }
}
