using System.ComponentModel.Composition;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    /// <summary>
    /// The equity account linking panel; its view attaches the user and admin linking controls.
    /// </summary>
    [Export(typeof(IAccountLinkingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AccountLinkingViewModel : ComponentHostViewModelBase, IAccountLinkingViewModel
    {
    }
}
