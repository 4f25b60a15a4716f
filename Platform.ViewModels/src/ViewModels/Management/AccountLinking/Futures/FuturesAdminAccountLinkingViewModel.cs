/*
 * Wires the shared account linking base to the futures account management service and to the
 * privileged users only; all linking behavior lives in the base.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Management;
using DradaLix.Platform.Futures.Management;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    /// <summary>
    /// The futures accounts linked to the privileged users (administrators and managers).
    /// </summary>
    [Export(typeof(IFuturesAdminAccountLinkingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FuturesAdminAccountLinkingViewModel : AccountLinkingViewModelBase, IFuturesAdminAccountLinkingViewModel
    {
        /// <summary>
        /// The base receives, in this order, the users, the link change notification, all accounts,
        /// the selectors of a user's assigned and nonassigned accounts, and the sender of link
        /// updates.
        /// </summary>
        [ImportingConstructor]
        public FuturesAdminAccountLinkingViewModel(UserManagementService userManagementService, FuturesAccountsManagementService accountsManagementService)
            : base(userManagementService.AllPrivilegedUsers, accountsManagementService.OnAccountLinksForUserChanged, accountsManagementService.AllAccounts,
                   accountsManagementService.SelectAssignedAccountsForUser, accountsManagementService.SelectNonassignedAccountsForUser, accountsManagementService.SendUserAccountLinkUpdate)
        {
        }
    }
}
