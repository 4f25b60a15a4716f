namespace Platform.ViewModels.ViewModels.Management.AccountLinking.Equity
{
    using System.Collections.Generic;
    using System.Reactive;
    using System.Reactive.Linq;

    using DynamicData;

    using DradaLix.Platform.Models.UserInformation;
    using DradaLix.Platform.Equity.Management;

    /// <summary>
    /// A linking control over the equity accounts: the links the manager requests gave, and the
    /// link updates of the equity account management.
    /// </summary>
    public abstract class EquityAccountLinkingViewModelBase : AccountLinkingViewModelBase
    {
        protected EquityAccountLinkingViewModelBase(IObservableCache<UserInfoRecordModel, string> users, AccountsManagementService accountsManagementService, AccountManagementRequestService requestService)
            : base(users, accountsManagementService.AccountLinksForUserChanged.Select(_ => Unit.Default)
                   .Merge(accountsManagementService.AllAccounts.Connect().Select(_ => Unit.Default)))
        {
            AccountsManagementService = accountsManagementService;
            RequestService = requestService;
        }

        private AccountsManagementService AccountsManagementService { get; }

        private AccountManagementRequestService RequestService { get; }

        protected override List<string> SelectAssignedAccounts(string userName)
        {
            return AccountsManagementService.SelectAssignedAccountsForUser(userName);
        }

        protected override List<string> SelectUnassignedAccounts(string userName)
        {
            return AccountsManagementService.SelectNonAssignedAccountsForUser(userName);
        }

        protected override void SendUserAccountLinkUpdate(string userName, List<string> accountNames)
        {
            RequestService.SendUserAccountLinkUpdate(userName, accountNames);
        }
    }
}
