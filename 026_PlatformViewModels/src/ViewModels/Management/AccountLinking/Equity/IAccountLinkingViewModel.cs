namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    using Platform.Shared.Interfaces;
    using Platform.Shared.Models.ViewModels;

    /// <summary>
    /// The equity account linking panel: it hosts the user and the admin linking controls.
    /// </summary>
    public interface IAccountLinkingViewModel : IViewModelBase, IComponent
    {
    }
}
