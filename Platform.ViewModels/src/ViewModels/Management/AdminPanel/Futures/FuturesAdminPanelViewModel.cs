/*
 * Supplies the admin panel base with its futures account service and the mapping between account
 * records and their grid proxies.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Futures.Models.AccountInformation;
using DradaLix.Platform.Futures.Management;
using DradaLix.Platform.Futures.Models.Proxy;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Futures
{
    /// <summary>
    /// The futures admin panel over the accounts of the futures account service.
    /// </summary>
    [Export(typeof(IFuturesAdminPanelViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FuturesAdminPanelViewModel : AdminPanelViewModelBase<FuturesAccountInfoRecordModel, FuturesAdminPanelRecordProxy>, IFuturesAdminPanelViewModel
    {
        /// <summary>
        /// The first lambda wraps an account record in a proxy, and the second reads the record
        /// back out of a proxy.
        /// </summary>
        [ImportingConstructor]
        public FuturesAdminPanelViewModel(FuturesAccountService accountService)
            : base(accountService, account => new FuturesAdminPanelRecordProxy(account), proxy => proxy.AccountInfoRecord)
        {
        }
    }
}
