using Platform.Shared.Interfaces;
using Platform.Shared.Models.ViewModels;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    /// <summary>
    /// The equity account linking panel: it hosts the user and the admin linking controls.
    /// </summary>
    public interface IAccountLinkingViewModel : IViewModelBase, IComponent
    {
    }
}
