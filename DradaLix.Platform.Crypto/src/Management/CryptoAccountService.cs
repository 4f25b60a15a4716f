/*
 * Holds the accounts linked to the current user in a cache keyed by account name, along with the
 * current user and the current account, and reports changes through subjects. Server data arrives
 * through the Process methods. A linked-accounts response rebuilds the cache, an account info
 * response adds or replaces one record, and a removal list drops records by name. Partial updates
 * patch an existing record. Whenever the current account is reset, the routes manager gets its
 * available routes and smart-route flag. A user change passes the admin permissions to the routes
 * manager.
 */
using System;
using System.Collections.Generic;
using DynamicData;
using DradaLix.Framework.Messages;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Platform.Crypto.Extensions;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Management;
using DradaLix.Platform.Crypto.Models.AccountInformation;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Models.UserInformation;
using DradaLix.Shared;
using System.ComponentModel.Composition;

namespace DradaLix.Platform.Crypto.Management
{
    [Export(typeof (CryptoAccountService))]
    [Export(typeof (IAccountService<CryptoAccountInfoRecordModel>))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CryptoAccountService : IAccountService<CryptoAccountInfoRecordModel>, IDisposable
    {
        /// <summary>
        /// AddOrUpdate replaces any record with the same AccountName, so duplicate names in one
        /// response leave only the last record.
        /// </summary>
        private readonly SourceCache<CryptoAccountInfoRecordModel, string> _linkedAccounts = 
            new SourceCache<CryptoAccountInfoRecordModel, string>(account => account.AccountName);

        private CryptoAccountInfoRecordModel _currentAccount;
        private readonly Subject<UserInfoRecordModel> _currentUserChangedSubject;
        private readonly Subject<CryptoAccountInfoRecordModel> AccountInfoUpdatedSubject = new Subject<CryptoAccountInfoRecordModel>();
        private readonly Subject<CryptoAccountInfoRecordModel> CurrentAccountChangedSubject = new Subject<CryptoAccountInfoRecordModel>();
        private readonly Subject<EventArgs> LinkedAccountsChangedSubject = new Subject<EventArgs>();
        private readonly CryptoRoutesManager _routesManager;

        [ImportingConstructor]
        public CryptoAccountService(CryptoRoutesManager routesManager)
        {
            _routesManager = routesManager;
            _currentUserChangedSubject = new Subject<UserInfoRecordModel>();
            CurrentUser = new UserInfoRecordModel();
            SubscribeForServerEvents();
        }

        public UserInfoRecordModel CurrentUser { get; private set; }

        public CryptoAccountInfoRecordModel CurrentAccount
        {
            get { return _currentAccount; }
            // A null value keeps the previous account but still emits it; setting null after
            // account A raises CurrentAccountChanged with A again.
            set
            {
                if (value != null)
                    _currentAccount = value;

                CurrentAccountChangedSubject.OnNext(_currentAccount);
            }
        }

        /// <summary>
        /// A null user is ignored. Any non-zero ManagerType is passed to the routes manager as
        /// true.
        /// </summary>
        public void UpdateCurrentUser(UserInfo userInfo)
        {
            if (userInfo == null)
                return;

            CurrentUser = userInfo.ToUserInfoRecordModel();
            _currentUserChangedSubject.OnNext(CurrentUser);

            _routesManager.UpdateUserAdminPermissions(CurrentUser.AdminType,
                (uint)CurrentUser.ManagerType != 0U);
        }

        public IObservableCache<CryptoAccountInfoRecordModel, string> LinkedAccounts
        {
            get { return _linkedAccounts; }
        }

        public IObservable<UserInfoRecordModel> CurrentUserChanged
        {
            get { return _currentUserChangedSubject.AsObservable(); }
        }

        public IObservable<CryptoAccountInfoRecordModel> AccountInfoUpdated { get { return AccountInfoUpdatedSubject.AsObservable(); } }

        public IObservable<CryptoAccountInfoRecordModel> CurrentAccountChanged { get { return CurrentAccountChangedSubject.AsObservable(); } }

        public IObservable<EventArgs> LinkedAccountsChanged
        {
            get { return LinkedAccountsChangedSubject.AsObservable(); }
        }

        /// <summary>
        /// A null account is ignored. Subscribers get CurrentAccountChanged twice here: once from
        /// the setter and once from the explicit OnNext.
        /// </summary>
        public void UpdateCurrentAccount(CryptoAccountInfoRecordModel accountInfo)
        {
            if (accountInfo == null)
                return;

            CurrentAccount = accountInfo;
            CurrentAccountChangedSubject.OnNext(CurrentAccount);

            _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
        }

        private void SubscribeForServerEvents()
        {
        }

        /// <summary>
        /// The cache is emptied first, so the response fully replaces the linked set. Records are
        /// sorted by name. Each connection status is matched to a record by exact name, and
        /// statuses for names not in AccountsInfo are skipped.
        /// </summary>
        public void ProcessLinkedAccountsResponse(CryptoLinkedAccountsResponse linkedAccounts)
        {
            _linkedAccounts.Clear();
            var accountRecords = linkedAccounts.AccountsInfo.Select(accountInfo => accountInfo.ToAccountInfoRecordModel())
                .OrderBy(accountInfoRecord => accountInfoRecord.AccountName).ToList();

            foreach (var accountConnectionStatus in linkedAccounts.ConnectionStatuses)
            {
                var accountRecord =
                    accountRecords.FirstOrDefault(accountInfoRecord => string.Equals(accountInfoRecord.AccountName, accountConnectionStatus.AccountName));

                accountRecord?.UpdateConnectionStatus(accountConnectionStatus.IsConnected);
            }

            _linkedAccounts.AddOrUpdate(accountRecords);
            // With no accounts, a new empty model becomes current, so the previous account is
            // never left selected after a rebuild. The account is then passed through
            // UpdateCurrentAccount so the routes manager sees it.
            CurrentAccount = LinkedAccounts.Count > 0 ? _linkedAccounts.Items.First() : new CryptoAccountInfoRecordModel();
            UpdateCurrentAccount(CurrentAccount);
            LinkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        /// <summary>
        /// Adds or replaces one record. It becomes current only when it is the sole account, for
        /// example the first account arriving into an empty cache.
        /// </summary>
        public void ProcessAccountInfoResponse(CryptoAccountInfoResponse accountInfoResponse)
        {
            var accountInfoRecord = accountInfoResponse.AccountInfo.ToAccountInfoRecordModel();
            accountInfoRecord.UpdateConnectionStatus(accountInfoResponse.ConnectionStatus.IsConnected);

            _linkedAccounts.AddOrUpdate(accountInfoRecord);

            if (LinkedAccounts.Count == 1)
            {
                CurrentAccount = _linkedAccounts.Items.First();
                _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
            }

            LinkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        /// <summary>
        /// Names not in the cache are ignored. If the cache becomes empty, a new empty model
        /// becomes current. If the current account was removed, the first remaining item takes its
        /// place. In both cases the routes manager is updated.
        /// </summary>
        public void ProcessRemovedLinkedAccounts(List<string> removedLinkedAccounts)
        {
            var accountsToRemove =
                _linkedAccounts.Items.Where(account => removedLinkedAccounts.Contains(account.AccountName)).ToList();
            _linkedAccounts.Remove(accountsToRemove);

            if (LinkedAccounts.Count == 0)
            {
                CurrentAccount = new CryptoAccountInfoRecordModel();
                _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
            }
            else if (!_linkedAccounts.Items.Contains(CurrentAccount))
            {
                CurrentAccount = _linkedAccounts.Items.First();
                _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
            }

            LinkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        /// <summary>
        /// The update flags can combine, and each set flag applies only its own part of
        /// AccountInfo. A null AccountInfo or an unknown account name ends the call silently.
        /// AccountInfoUpdated fires even when no flag is set.
        /// </summary>
        public void ProcessAccountInfoUpdate(CryptoAccountInfoUpdate accountInfoUpdate)
        {
            var updatedAccountInfo = accountInfoUpdate.AccountInfo;

            if (updatedAccountInfo == null)
                return;

            var targetAccount = SelectAccountByName(updatedAccountInfo.AccountName);

            if (targetAccount == null)
                return;

            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(CryptoAccountInfoUpdateType.BaseInfo))
            {
                targetAccount.Update(updatedAccountInfo);
            }

            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(CryptoAccountInfoUpdateType.RiskInfo))
            {
                targetAccount.Update(updatedAccountInfo.RiskInfo);
            }

            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(CryptoAccountInfoUpdateType.TradingStatistic))
            {
                targetAccount.Update(updatedAccountInfo.TradingStatistic);
            }

            AccountInfoUpdatedSubject.OnNext(targetAccount);
        }

        /// <summary>
        /// Unknown account names are ignored, and no observable is raised for this update.
        /// </summary>
        public void ProcessAccountInfoCryptoOpenUpdate(AccountCryptoOpenUpdate accountCryptoOpenUpdate)
        {
            var targetAccount = SelectAccountByName(accountCryptoOpenUpdate.AccountName);
            targetAccount?.Update(accountCryptoOpenUpdate);
        }

        /// <summary>
        /// An unknown account is ignored, and no observable reports the connection change.
        /// </summary>
        public void ProcessAccountConnectionState(CryptoExecutorAccountConnectionStatus connectionStatus)
        {
            var targetAccount = SelectAccountByName(connectionStatus.AccountName);
            targetAccount?.UpdateConnectionStatus(connectionStatus.IsConnected);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Uses an exact, case-sensitive match and returns null when no record has that name.
        /// </summary>
        private CryptoAccountInfoRecordModel SelectAccountByName(string accountName)
        {
            return _linkedAccounts.Items.FirstOrDefault(account => string.Equals(account.AccountName, accountName));
        }
    }
}
