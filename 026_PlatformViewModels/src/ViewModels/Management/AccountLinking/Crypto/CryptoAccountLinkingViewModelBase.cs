namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Crypto
{
    using System.Collections.Generic;
    using System.Reactive;
    using System.Reactive.Linq;

    using DynamicData;

    using DradaLix.Platform.Models.UserInformation;
    using DradaLix.Platform.Crypto.Management;

    /// <summary>
    /// A linking control over the crypto accounts: the links the manager requests gave, and the
    /// link updates of the crypto account management.
    /// </summary>
    public abstract class CryptoAccountLinkingViewModelBase : AccountLinkingViewModelBase
    {
        protected CryptoAccountLinkingViewModelBase(IObservableCache<UserInfoRecordModel, string> users, CryptoAccountsManagementService accountsManagementService)
            : base(users, accountsManagementService.OnAccountLinksForUserChanged.Select(_ => Unit.Default)
                   .Merge(accountsManagementService.AllAccounts.Connect().Select(_ => Unit.Default)))
        {
            AccountsManagementService = accountsManagementService;
        }

        private CryptoAccountsManagementService AccountsManagementService { get; }

        protected override List<string> SelectAssignedAccounts(string userName)
        {
            return AccountsManagementService.SelectAssignedAccountsForUser(userName);
        }

        protected override List<string> SelectUnassignedAccounts(string userName)
        {
            return AccountsManagementService.SelectNonassignedAccountsForUser(userName);
        }

        protected override void SendUserAccountLinkUpdate(string userName, List<string> accountNames)
        {
            AccountsManagementService.SendUserAccountLinkUpdate(userName, accountNames);
        }
    }
}
