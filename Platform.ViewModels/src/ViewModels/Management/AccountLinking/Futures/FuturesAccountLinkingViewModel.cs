using System.ComponentModel.Composition;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    /// <summary>
    /// The futures account linking panel; its view attaches the user and admin linking controls.
    /// </summary>
    [Export(typeof(IFuturesAccountLinkingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FuturesAccountLinkingViewModel : ComponentHostViewModelBase, IFuturesAccountLinkingViewModel
    {
    }
}
