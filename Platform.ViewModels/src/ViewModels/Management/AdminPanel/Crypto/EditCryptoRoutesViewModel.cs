using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Utility;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    /// <summary>
    /// The routes editor of the crypto admin panel, over the routes configuration of the
    /// crypto routes manager.
    /// </summary>
    [Export(typeof(IEditCryptoRoutesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditCryptoRoutesViewModel : EditRoutesViewModelBase, IEditCryptoRoutesViewModel
    {
        [ImportingConstructor]
        public EditCryptoRoutesViewModel(CryptoRoutesManager routesManager)
            : base(() => routesManager.CurrentRoutesConfiguration)
        {
        }
    }
}
