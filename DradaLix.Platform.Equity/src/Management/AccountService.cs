/*
 * Tracks the logged-in user, the linked equity accounts keyed by account name, and which account
 * is current, and publishes changes through Rx subjects. Server responses and updates enter
 * through the Process and Update methods. These rebuild or patch the linked-accounts cache, choose
 * a current account when needed, and push the user's admin permissions and the current account's
 * available routes into RoutesManager. It is exported under both the interface and the concrete
 * type as a shared part, so both resolve to one instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Extensions;
using DradaLix.Platform.Equity.Models.AccountInformation;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Management;
using DradaLix.Platform.Models.UserInformation;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Management
{
    [Export(typeof(IAccountService<EquityAccountInfoRecordModel>))]
    [Export(typeof(AccountService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AccountService : IAccountService<EquityAccountInfoRecordModel>
    {
        private readonly RoutesManager _routesManager;
        private readonly Subject<EquityAccountInfoRecordModel> _accountInfoUpdatedSubject = new Subject<EquityAccountInfoRecordModel>();
        private readonly Subject<EquityAccountInfoRecordModel> _currentAccountChangedSubject;
        private readonly Subject<UserInfoRecordModel> _currentUserChangedSubject;
        private readonly Subject<EventArgs> _linkedAccountsChangedSubject = new Subject<EventArgs>();

        /// <summary>
        /// Keyed by AccountName, so adding a record whose name is already cached replaces the old
        /// one.
        /// </summary>
        private readonly SourceCache<EquityAccountInfoRecordModel, string> _linkedAccounts =
            new SourceCache<EquityAccountInfoRecordModel, string>(account => account.AccountName);

        [ImportingConstructor]
        public AccountService(RoutesManager routesManager)
        {
            _routesManager = routesManager;

            _currentAccountChangedSubject = new Subject<EquityAccountInfoRecordModel>();
            _currentUserChangedSubject = new Subject<UserInfoRecordModel>();
            // CurrentUser starts as an empty model, so ProcessUserInfoUpdate can read its UserName
            // before UpdateCurrentUser has run. CurrentAccount starts null.
            CurrentUser = new UserInfoRecordModel();
        }

        public IObservableCache<EquityAccountInfoRecordModel, string> LinkedAccounts => _linkedAccounts;

        public UserInfoRecordModel CurrentUser { get; private set; }

        public EquityAccountInfoRecordModel CurrentAccount { get; private set; }

        public IObservable<EquityAccountInfoRecordModel> CurrentAccountChanged => _currentAccountChangedSubject.AsObservable();

        public IObservable<UserInfoRecordModel> CurrentUserChanged => _currentUserChangedSubject.AsObservable();

        public IObservable<EquityAccountInfoRecordModel> AccountInfoUpdated => _accountInfoUpdatedSubject.AsObservable();

        public IObservable<EventArgs> LinkedAccountsChanged => _linkedAccountsChangedSubject.AsObservable();

        public void UpdateCurrentUser(UserInfo userInfo)
        {
            // A null argument is ignored: no event is raised and routes are not touched.
            if (userInfo is null) return;
            CurrentUser = userInfo.ToUserInfoRecordModel();
            _currentUserChangedSubject.OnNext(CurrentUser);

            // Any nonzero ManagerType is passed to RoutesManager as true.
            _routesManager.UpdateUserAdminPermissions(CurrentUser.AdminType, CurrentUser.ManagerType != 0);
        }

        public void UpdateCurrentAccount(EquityAccountInfoRecordModel accountInfo)
        {
            if (accountInfo is null) return;
            CurrentAccount = accountInfo;
            _currentAccountChangedSubject.OnNext(CurrentAccount);

            _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
        }

        public void ProcessUserInfoUpdate(UserInfo userInfo)
        {
            // Only updates for the current user's name are applied; all others are dropped. The
            // existing model is changed in place, and the same instance is republished.
            if (!string.Equals(CurrentUser.UserName, userInfo.UserName)) return;
            CurrentUser.Update(userInfo);
            _currentUserChangedSubject.OnNext(CurrentUser);

            _routesManager.UpdateUserAdminPermissions(CurrentUser.AdminType, CurrentUser.ManagerType != 0);
        }

        public void ProcessLinkedAccountsResponse(LinkedEquityAccountsResponse linkedAccounts)
        {
            // The cache is cleared first, so accounts missing from this response are dropped.
            _linkedAccounts.Clear();
            var accountInfoRecords = linkedAccounts
                                    .AccountsInfo
                                    .Select(accountInfo => accountInfo.ToAccountInfoRecordModel())
                                    .OrderBy(accountInfoRecord => accountInfoRecord.AccountName)
                                    .ToList();
            // Statuses with no matching account name are ignored. If two records share a name,
            // only the first gets the status.
            foreach (var accountConnectionStatus in linkedAccounts.ConnectionStatuses)
            {
                accountInfoRecords.FirstOrDefault(accountInfoRecord => string.Equals(accountInfoRecord.AccountName, accountConnectionStatus.AccountName))
                                 ?.UpdateConnectionStatus(accountConnectionStatus.IsConnected);
            }

            _linkedAccounts.AddOrUpdate(accountInfoRecords);
            // An empty response yields a fresh empty model instead of null, so
            // UpdateCurrentAccount passes its null check and still notifies and resets routes.
            CurrentAccount = _linkedAccounts.Count > 0 ? _linkedAccounts.Items.FirstOrDefault() : new EquityAccountInfoRecordModel();
            // Raises CurrentAccountChanged, unlike the other places that set CurrentAccount.
            UpdateCurrentAccount(CurrentAccount);

            _linkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        public void ProcessAccountInfoResponse(EquityAccountInfoResponse accountInfoResponse)
        {
            var accountInfoRecord = accountInfoResponse.AccountInfo.ToAccountInfoRecordModel();
            accountInfoRecord.UpdateConnectionStatus(accountInfoResponse.ConnectionStatus.IsConnected);
            _linkedAccounts.AddOrUpdate(accountInfoRecord);
            
            // Only the first account to enter the cache becomes current. Later ones leave the
            // current account as it is.
            if (_linkedAccounts.Count == 1) 
            {
                CurrentAccount = _linkedAccounts.Items.First();
                _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
            }
            _linkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        public void ProcessRemovedLinkedAccounts(List<string> removedLinkedAccounts)
        {
            // Names that are not in the cache are ignored.
            var deletedAccounts = _linkedAccounts.Items.Where(account => removedLinkedAccounts.Contains(account.AccountName)).ToList();

            _linkedAccounts.Remove(deletedAccounts);

            // With no accounts left, an empty model becomes current and routes are reset from it.
            if (LinkedAccounts.Count == 0)
            {
                CurrentAccount = new EquityAccountInfoRecordModel();
                _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
            }
            else if (!_linkedAccounts.Items.Contains(CurrentAccount))
            {
                CurrentAccount = _linkedAccounts.Items.First();
                _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
            }

            _linkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        public void ProcessAccountInfoUpdate(EquityAccountInfoUpdate accountInfoUpdate)
        {
            var ei = accountInfoUpdate.AccountInfo;

            if (ei is null) return;

            // Updates for accounts that are not linked are dropped.
            var eiObj = SelectAccountByName(ei.AccountName);
            if (eiObj is null) return;

            // Each flag is checked on its own, so one message can apply any mix. For example,
            // AccountInfoUpdate plus RiskInfoUpdate applies both. AccountInfoUpdated is raised
            // even when no flag matches.
            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(EquityAccountInfoUpdateType.AccountInfoUpdate))
                eiObj.Update(ei);
            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(EquityAccountInfoUpdateType.RiskInfoUpdate))
                eiObj.Update(ei.RiskInfo);
            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(EquityAccountInfoUpdateType.TradingStatisticUpdate))
                eiObj.Update(ei.TradingStatistic);

            _accountInfoUpdatedSubject.OnNext(eiObj);
        }

        public void ProcessAccountInfoOpenUpdate(EquityAccountOpenUpdate accountOpenUpdate)
        {
            // Unknown names are ignored. The record changes in place and no event is raised.
            var accountInfo = SelectAccountByName(accountOpenUpdate.AccountName);
            accountInfo?.Update(accountOpenUpdate);
        }

        public void ProcessAccountConnectionState(ExecutorAccountConnectionStatus connectionStatus)
        {
            var eiObj = SelectAccountByName(connectionStatus.AccountName);
            eiObj?.UpdateConnectionStatus(connectionStatus.IsConnected);
        }

        private EquityAccountInfoRecordModel SelectAccountByName(string accountName)
        {
            // Linear search by exact, case-sensitive name. Returns null when there is no match.
            var selectedAccount = LinkedAccounts.Items.FirstOrDefault(account => string.Equals(account.AccountName, accountName));
            return selectedAccount;
        }
    }
}
