/*
 * Wires the shared account linking base to the equity account services and to the non-privileged
 * users only; all linking behavior lives in the base.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Management;
using DradaLix.Platform.Equity.Management;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    /// <summary>
    /// The equity accounts linked to the regular users.
    /// </summary>
    [Export(typeof(IUserAccountLinkingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class UserAccountLinkingViewModel : AccountLinkingViewModelBase, IUserAccountLinkingViewModel
    {
        /// <summary>
        /// Link updates go out through the separate request service, while the users, notification,
        /// accounts and selectors come from the accounts management service, in the order the base
        /// expects.
        /// </summary>
        [ImportingConstructor]
        public UserAccountLinkingViewModel(UserManagementService userManagementService, AccountsManagementService accountsManagementService, AccountManagementRequestService requestService)
            : base(userManagementService.AllNonPrivilegedUsers, accountsManagementService.AccountLinksForUserChanged, accountsManagementService.AllAccounts,
                   accountsManagementService.SelectAssignedAccountsForUser, accountsManagementService.SelectNonAssignedAccountsForUser, requestService.SendUserAccountLinkUpdate)
        {
        }
    }
}
