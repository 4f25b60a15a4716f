using Platform.Shared.Interfaces;
using Platform.Shared.Models.ViewModels;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    /// <summary>
    /// The futures account linking panel: it hosts the user and the admin linking controls.
    /// </summary>
    public interface IFuturesAccountLinkingViewModel : IViewModelBase, IComponent
    {
    }
}
