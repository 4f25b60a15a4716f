/*
 * Supplies the admin panel base with its equity account service and the mapping between account
 * records and their grid proxies.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Equity.Models.AccountInformation;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.Proxy;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Equity
{
    /// <summary>
    /// The equity admin panel over the accounts of the equity account service.
    /// </summary>
    [Export(typeof(IAdminPanelViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AdminPanelViewModel : AdminPanelViewModelBase<EquityAccountInfoRecordModel, AdminPanelRecordProxy>, IAdminPanelViewModel
    {
        /// <summary>
        /// The first lambda wraps an account record in a proxy, and the second reads the record
        /// back out of a proxy.
        /// </summary>
        [ImportingConstructor]
        public AdminPanelViewModel(AccountService accountService)
            : base(accountService, account => new AdminPanelRecordProxy(account), proxy => proxy.AccountInfoRecord)
        {
        }
    }
}
