/*
 * Wires the shared account linking base to the crypto account management service and to the
 * non-privileged users only; all linking behavior lives in the base.
 */
using System.ComponentModel.Composition;

using DradaLix.Platform.Management;
using DradaLix.Platform.Crypto.Management;

namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    /// <summary>
    /// The crypto accounts linked to the regular users.
    /// </summary>
    [Export(typeof(ICryptoUserAccountLinkingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CryptoUserAccountLinkingViewModel : AccountLinkingViewModelBase, ICryptoUserAccountLinkingViewModel
    {
        /// <summary>
        /// The base receives, in this order, the users, the link change notification, all accounts,
        /// the selectors of a user's assigned and nonassigned accounts, and the sender of link
        /// updates.
        /// </summary>
        [ImportingConstructor]
        public CryptoUserAccountLinkingViewModel(UserManagementService userManagementService, CryptoAccountsManagementService accountsManagementService)
            : base(userManagementService.AllNonPrivilegedUsers, accountsManagementService.OnAccountLinksForUserChanged, accountsManagementService.AllAccounts,
                   accountsManagementService.SelectAssignedAccountsForUser, accountsManagementService.SelectNonassignedAccountsForUser, accountsManagementService.SendUserAccountLinkUpdate)
        {
        }
    }
}
