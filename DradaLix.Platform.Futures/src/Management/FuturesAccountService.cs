/*
 * Tracks the current user, the linked futures accounts and the current account, and publishes
 * changes through Rx subjects. Server handlers rebuild or patch a DynamicData SourceCache keyed by
 * account name. After each change they choose a current account and pass its available routes and
 * smart-route flag to the routes manager. UpdateCurrentUser passes admin and manager permissions
 * to the same routes manager. LinkedAccountsChanged fires at the end of each handler that changes
 * the set of accounts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Extensions;
using DradaLix.Platform.Futures.Extensions;
using DradaLix.Platform.Futures.Models.AccountInformation;
using DradaLix.Platform.Futures.Utility;
using DradaLix.Platform.Management;
using DradaLix.Platform.Models.UserInformation;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Management
{
    [Export(typeof(FuturesAccountService))]
    [Export(typeof(IAccountService<FuturesAccountInfoRecordModel>))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuturesAccountService : IDisposable, IAccountService<FuturesAccountInfoRecordModel>
    {
        #region Private Fields

        /// <summary>
        /// Receives route updates when the current account changes and permission updates when the
        /// user changes.
        /// </summary>
        private readonly FuturesRoutesManager _routesManager;
        private FuturesAccountInfoRecordModel _currentAccount;

        #endregion


        public UserInfoRecordModel CurrentUser { get; private set; }
        /// <summary>
        /// Assigning null keeps the previous account but still emits CurrentAccountChanged carrying
        /// that previous account.
        /// </summary>
        public FuturesAccountInfoRecordModel CurrentAccount
        {
            get =>
                _currentAccount;

            set
            {
                if (value != null)
                {
                    _currentAccount = value;
                }

                CurrentAccountChangedSubject.OnNext(_currentAccount);
            }
        }

        #region Messages from UI

        /// <summary>
        /// A null userInfo is ignored. Otherwise the user is converted, published and then applied
        /// to routes; the manager flag is true for any ManagerType other than None.
        /// </summary>
        public void UpdateCurrentUser(UserInfo userInfo)
        {
            if (userInfo == null)
            {
                return;
            }

            CurrentUser = userInfo.ToUserInfoRecordModel();

            _currentUserChangedSubject.OnNext(CurrentUser);
            _routesManager.UpdateUserAdminPermissions(CurrentUser.AdminType, CurrentUser.ManagerType != ManagerType.None);
        }

        #endregion


        #region Private Types & Fields

        /// <summary>
        /// Keyed by AccountName, so AddOrUpdate with a name already present replaces that entry
        /// instead of adding a second one.
        /// </summary>
        private readonly SourceCache<FuturesAccountInfoRecordModel, string> _linkedAccounts = new SourceCache<FuturesAccountInfoRecordModel, string>(account => account.AccountName);
        private Subject<FuturesAccountInfoRecordModel> AccountInfoUpdatedSubject { get; } = new Subject<FuturesAccountInfoRecordModel>();
        private Subject<FuturesAccountInfoRecordModel> CurrentAccountChangedSubject { get; } = new Subject<FuturesAccountInfoRecordModel>();
        private Subject<EventArgs> LinkedAccountsChangedSubject { get; } = new Subject<EventArgs>();

        private readonly Subject<UserInfoRecordModel> _currentUserChangedSubject;

        #endregion

        #region Public Properties

        public IObservableCache<FuturesAccountInfoRecordModel, string> LinkedAccounts => _linkedAccounts;

        #region Observables

        public IObservable<UserInfoRecordModel> CurrentUserChanged => _currentUserChangedSubject.AsObservable();
        public IObservable<FuturesAccountInfoRecordModel> AccountInfoUpdated => AccountInfoUpdatedSubject.AsObservable();
        public IObservable<FuturesAccountInfoRecordModel> CurrentAccountChanged => CurrentAccountChangedSubject.AsObservable();
        public IObservable<EventArgs> LinkedAccountsChanged => LinkedAccountsChangedSubject.AsObservable();

        #endregion

        #endregion

        #region Ctor

        [ImportingConstructor]
        public FuturesAccountService(FuturesRoutesManager routesManager)
        {
            _routesManager = routesManager;
            _currentUserChangedSubject = new Subject<UserInfoRecordModel>();

            // Starts from an empty user model so CurrentUser is never null before
            // UpdateCurrentUser runs; FuturesAccountsManagementService reads CurrentUser.UserName.
            CurrentUser = new UserInfoRecordModel();

            SubscribeForServerEvents();
        }

        /// <summary>
        /// A null account is ignored; otherwise it becomes current and its routes and smart-route
        /// flag are sent to the routes manager.
        /// </summary>
        public void UpdateCurrentAccount(FuturesAccountInfoRecordModel accountInfo)
        {
            if (accountInfo == null)
            {
                return;
            }

            CurrentAccount = accountInfo;

            CurrentAccountChangedSubject.OnNext(CurrentAccount);

            _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
        }

        #endregion

        #region Subscribe & Dispose

        private void SubscribeForServerEvents()
        {
        }

        #endregion

        public void ProcessLinkedAccountsResponse(FuturesLinkedAccountsResponse linkedAccounts)
        {
            // Clears the cache first, so accounts missing from this response disappear rather than
            // lingering.
            _linkedAccounts.Clear();

            // Each account is converted to a record model and the list is ordered by account name.
            var parsedAccounts = linkedAccounts
                                 .AccountsInfo
                                 .Select(accountInfo =>
                                             accountInfo.ToAccountInfoRecordModel())
                                 .OrderBy(accountInfoRecord =>
                                              accountInfoRecord.AccountName)
                                 .ToList();

            // Statuses are matched to parsed accounts by ordinal name equality. A status whose
            // name matches no account is skipped by the null-conditional call.
            foreach (var accountConnectionStatus in linkedAccounts.ConnectionStatuses)
            {
                parsedAccounts.FirstOrDefault(accountRecordModel => string.Equals(accountRecordModel.AccountName, accountConnectionStatus.AccountName))
                              ?.UpdateConnectionStatus(accountConnectionStatus.IsConnected);
            }

            _linkedAccounts.AddOrUpdate(parsedAccounts);

            // Picks the first cached item as current. If the response had no accounts, an empty
            // model is used so CurrentAccount is not left pointing at a cleared account.
            CurrentAccount = LinkedAccounts.Count > 0 ? _linkedAccounts.Items.First() : new FuturesAccountInfoRecordModel();

            // Routes the choice through UpdateCurrentAccount so the routes manager is updated
            // before LinkedAccountsChanged fires.
            UpdateCurrentAccount(CurrentAccount);

            LinkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        public void ProcessAccountInfoResponse(FuturesAccountInfoResponse accountInfoResponse)
        {
            // Handles a single account. AddOrUpdate replaces any cached entry with the same name.
            var accountRecord = accountInfoResponse.AccountInfo.ToAccountInfoRecordModel();

            accountRecord.UpdateConnectionStatus(accountInfoResponse.ConnectionStatus.IsConnected);

            _linkedAccounts.AddOrUpdate(accountRecord);

            // Only the sole linked account is made current. For example, an empty cache plus a
            // response for "A" makes "A" current, while a second account arriving later leaves the
            // current one unchanged.
            if (LinkedAccounts.Count == 1)
            {
                CurrentAccount = _linkedAccounts.Items.First();
                _routesManager.UpdateCurrentAccountAvailableRoutes(CurrentAccount.RiskInfo.AvailableRoutes, CurrentAccount.UseSmartRoute);
            }

            LinkedAccountsChangedSubject.OnNext(EventArgs.Empty);
        }

        /// <summary>
        /// Names are compared exactly. Names not present in the cache are ignored.
        /// </summary>
        public void ProcessRemovedLinkedAccounts(List<string> removedLinkedAccounts)
        {
            var removedAccounts = _linkedAccounts.Items
                                                 .Where(account => removedLinkedAccounts.Contains(account.AccountName))
                                                 .ToList();

            _linkedAccounts.Remove(removedAccounts);

            // With no accounts left, an empty model becomes current and its routes are sent.
            // Otherwise, if the current account is not among the remaining items, the first
            // remaining item takes its place.
            if (LinkedAccounts.Count == 0)
            {
                CurrentAccount = new FuturesAccountInfoRecordModel();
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
        /// The update is ignored if it carries no account info or names an account not in the
        /// cache.
        /// </summary>
        public void ProcessAccountInfoUpdate(FuturesAccountInfoUpdate accountInfoUpdate)
        {
            var accountInfo = accountInfoUpdate.AccountInfo;
            if (accountInfo == null)
            {
                return;
            }

            var linkedAccount = SelectAccountByName(accountInfo.AccountName);

            if (linkedAccount == null)
            {
                return;
            }

            // The flags can be combined and each set flag applies its own part. For example,
            // Common|RiskInfo updates the common fields and risk info but not trading statistics.
            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(FuturesAccountInfoUpdateType.Common))
            {
                linkedAccount.Update(accountInfo);
            }

            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(FuturesAccountInfoUpdateType.RiskInfo))
            {
                linkedAccount.Update(accountInfo.RiskInfo);
            }

            if (accountInfoUpdate.AccountInfoUpdateType.HasFlag(FuturesAccountInfoUpdateType.Statistic))
            {
                linkedAccount.Update(accountInfo.TradingStatistic);
            }

            // Fires even when no flag matched, after any updates have been applied.
            AccountInfoUpdatedSubject.OnNext(linkedAccount);
        }

        /// <summary>
        /// An unknown account name is silently ignored, and no observable fires.
        /// </summary>
        public void ProcessAccountInfoFuturesOpenUpdate(AccountFuturesOpenUpdate accountFuturesOpenUpdate)
        {
            SelectAccountByName(accountFuturesOpenUpdate.AccountName)?.Update(accountFuturesOpenUpdate);
        }

        /// <summary>
        /// Like the open update above, this is ignored for unknown names and raises no event.
        /// </summary>
        public void ProcessAccountConnectionState(FuturesExecutorAccountConnectionStatus connectionStatus)
        {
            SelectAccountByName(connectionStatus.AccountName)?.UpdateConnectionStatus(connectionStatus.IsConnected);
        }

        #region Private Methods

        /// <summary>
        /// Linear scan with ordinal string comparison; returns null when no account has that name.
        /// </summary>
        private FuturesAccountInfoRecordModel SelectAccountByName(string accountName)
        {
            return _linkedAccounts.Items.FirstOrDefault(account =>
                                                            string.Equals(account.AccountName, accountName));
        }

        #endregion
    }
}
