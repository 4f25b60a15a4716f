using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Utility;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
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
            : base(() => routesManager.CurrentRoutesConfiguration)
        {
        }
    }
}
