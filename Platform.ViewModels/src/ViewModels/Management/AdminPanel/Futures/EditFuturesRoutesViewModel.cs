using System.ComponentModel.Composition;

using DradaLix.Platform.Futures.Utility;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Futures
{
    /// <summary>
    /// The routes editor of the futures admin panel, over the routes configuration of the
    /// futures routes manager.
    /// </summary>
    [Export(typeof(IEditFuturesRoutesViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EditFuturesRoutesViewModel : EditRoutesViewModelBase, IEditFuturesRoutesViewModel
    {
        [ImportingConstructor]
        public EditFuturesRoutesViewModel(FuturesRoutesManager routesManager)
            : base(() => routesManager.CurrentRoutesConfiguration)
        {
        }
    }
}
