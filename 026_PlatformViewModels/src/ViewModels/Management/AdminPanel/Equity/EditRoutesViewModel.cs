namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using DradaLix.Platform.Equity.Utility;

    /// <summary>
    /// The routes editor of the equity admin panel, over the routes configuration of the
    /// equity routes manager.
    /// </summary>
    [Export(typeof(IEditRoutesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditRoutesViewModel : EditRoutesViewModelBase, IEditRoutesViewModel
    {
        [ImportingConstructor]
        public EditRoutesViewModel(RoutesManager routesManager)
        {
            RoutesManager = routesManager;
        }

        private RoutesManager RoutesManager { get; }

        protected override IEnumerable<string> GetMarketRoutes()
        {
            var configuration = RoutesManager.CurrentRoutesConfiguration;

            return configuration.DefaultRoutes.Append(configuration.SmartRouteName);
        }
    }
}
