using System.ComponentModel.Composition;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    /// <summary>
    /// The crypto account linking panel; its view attaches the user and admin linking controls.
    /// </summary>
    [Export(typeof(ICryptoAccountLinkingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoAccountLinkingViewModel : ComponentHostViewModelBase, ICryptoAccountLinkingViewModel
    {
    }
}
