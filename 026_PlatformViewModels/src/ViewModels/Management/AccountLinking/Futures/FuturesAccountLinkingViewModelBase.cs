namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Futures
{
    using System.Collections.Generic;
    using System.Reactive;
    using System.Reactive.Linq;

    using DynamicData;

    using DradaLix.Platform.Models.UserInformation;
    using DradaLix.Platform.Futures.Management;

    /// <summary>
    /// A linking control over the futures accounts: the links the manager requests gave, and the
    /// link updates of the futures account management.
    /// </summary>
    public abstract class FuturesAccountLinkingViewModelBase : AccountLinkingViewModelBase
    {
        protected FuturesAccountLinkingViewModelBase(IObservableCache<UserInfoRecordModel, string> users, FuturesAccountsManagementService accountsManagementService)
            : base(users, accountsManagementService.OnAccountLinksForUserChanged.Select(_ => Unit.Default)
                   .Merge(accountsManagementService.AllAccounts.Connect().Select(_ => Unit.Default)))
        {
            AccountsManagementService = accountsManagementService;
        }

        private FuturesAccountsManagementService AccountsManagementService { get; }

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
