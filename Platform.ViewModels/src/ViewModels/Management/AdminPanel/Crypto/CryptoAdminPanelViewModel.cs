/*
 * Supplies the admin panel base with its crypto account service and the mapping between account
 * records and their grid proxies.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Crypto.Models.AccountInformation;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Models.Proxy;

namespace Platform.ViewModels.ViewModels.Management.AdminPanel.Crypto
{
    /// <summary>
    /// The crypto admin panel over the accounts of the crypto account service.
    /// </summary>
    [Export(typeof(ICryptoAdminPanelViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoAdminPanelViewModel : AdminPanelViewModelBase<CryptoAccountInfoRecordModel, CryptoAdminPanelRecordProxy>, ICryptoAdminPanelViewModel
    {
        /// <summary>
        /// The first lambda wraps an account record in a proxy, and the second reads the record
        /// back out of a proxy.
        /// </summary>
        [ImportingConstructor]
        public CryptoAdminPanelViewModel(CryptoAccountService accountService)
            : base(accountService, account => new CryptoAdminPanelRecordProxy(account), proxy => proxy.AccountInfoRecord)
        {
        }
    }
}
