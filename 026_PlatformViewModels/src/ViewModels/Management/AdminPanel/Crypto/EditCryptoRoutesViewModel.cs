namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using DradaLix.Platform.Crypto.Utility;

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
        {
            RoutesManager = routesManager;
        }

        private CryptoRoutesManager RoutesManager { get; }

        protected override IEnumerable<string> GetMarketRoutes()
        {
            var configuration = RoutesManager.CurrentRoutesConfiguration;

            return configuration.DefaultRoutes.Append(configuration.SmartRouteName);
        }
    }
}
