/*
 * Holds manager-side account data: the names of all futures accounts and a map from each user name
 * to that user's linked account names. Outgoing calls go through the account management data
 * provider. Account and link updates first register an id with RequestManager together with
 * success and failure texts. For link changes affecting the current user, it works out which
 * accounts were added and removed, publishes both lists and requests info for each added account.
 * The current user is read from FuturesAccountService.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Futures.Extensions;
using DradaLix.Platform.Management;
using DradaLix.Platform.Models.UserInformation;

namespace DradaLix.Platform.Futures.Management
{
    [Export(typeof(FuturesAccountsManagementService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuturesAccountsManagementService : IDisposable
    {
        #region Private Fields

        private readonly FuturesAccountManagementDataProvider _accountManagementDataProvider;
        private readonly FuturesAccountService _accountService;
        /// <summary>
        /// Replaced as a whole by ProcessAllAccountNamesResponse; it is exposed read-only through
        /// AllAccounts.
        /// </summary>
        private readonly SourceList<string> _allAccounts = new SourceList<string>();
        private IDisposable _subscriptions;

        #endregion


        #region Public Properties

        public IObservableList<string> AllAccounts => _allAccounts;

        /// <summary>
        /// Stores the account lists received from server messages by reference, so the list
        /// returned by SelectAssignedAccountsForUser is the stored one.
        /// </summary>
        private Dictionary<string, List<string>> UserAccountLinks { get; } = new Dictionary<string, List<string>>();

        #region Observables

        public IObservable<UserInfoRecordModel> OnUserUpdated => UserUpdatedSubject.AsObservable();
        private Subject<UserInfoRecordModel> UserUpdatedSubject { get; } = new Subject<UserInfoRecordModel>();
        public IObservable<string> OnAccountLinksForUserChanged => AccountLinksForUserChangedSubject.AsObservable();
        private Subject<string> AccountLinksForUserChangedSubject { get; } = new Subject<string>();
        public IObservable<List<string>> OnNewLinkedAccountsObservable => OnNewLinkedAccountsSubject.AsObservable();
        private Subject<List<string>> OnNewLinkedAccountsSubject { get; } = new Subject<List<string>>();
        public IObservable<List<string>> OnRemovedLinkedAccountsObservable => OnRemovedLinkedAccountsSubject.AsObservable();
        private Subject<List<string>> OnRemovedLinkedAccountsSubject { get; } = new Subject<List<string>>();

        #endregion

        #endregion

        #region Ctor

        [ImportingConstructor]
        public FuturesAccountsManagementService(FuturesAccountManagementDataProvider accountManagementDataProvider, FuturesAccountService accountService)
        {
            _accountManagementDataProvider = accountManagementDataProvider;
            _accountService = accountService;

            SubscribeOnServerEvents();
        }

        public void Dispose()
        {
            UnsubscribeFromServerEvents();
        }

        #endregion

        #region Subscribe & Dispose

        private void SubscribeOnServerEvents()
        {
            // The composite starts empty; Dispose releases it through UnsubscribeFromServerEvents.
            _subscriptions = new CompositeDisposable();
        }

        private void UnsubscribeFromServerEvents()
        {
            _subscriptions.Dispose();
        }

        #endregion

        #region Messages from UI

        /// <summary>
        /// An unknown user gets a fresh empty list, because TryGetValue leaves accounts null on a
        /// miss. A null userName throws from the Dictionary lookup.
        /// </summary>
        public List<string> SelectAssignedAccountsForUser(string userName)
        {
            UserAccountLinks.TryGetValue(userName, out var accounts);

            return accounts ?? new List<string>();
        }

        /// <summary>
        /// For example, all [A, B, C] with assigned [B] gives [A, C]. Except also drops duplicate
        /// names.
        /// </summary>
        public List<string> SelectNonassignedAccountsForUser(string userName)
        {
            var accountsForUser = SelectAssignedAccountsForUser(userName);

            return _allAccounts.Items
                               .Except(accountsForUser)
                               .ToList();
        }

        public void SendAllUserInfoRequest()
        {
            _accountManagementDataProvider.SendManagerRequest(ManagerRequestType.AllUserInfo);
        }

        public void SendAllAccountNamesRequest()
        {
            _accountManagementDataProvider.SendManagerRequest(ManagerRequestType.FuturesAccounts);
        }

        public void SendAllAccountLinksRequest()
        {
            _accountManagementDataProvider.SendManagerRequest(ManagerRequestType.FuturesLinks);
        }

        public void SendAccountInfoUpdate(FuturesAccountInfo accountInfo)
        {
            // The id is registered with its success and failure texts before sending, and the
            // update goes out under the same id.
            var id = IdGenerator.GenerateInt();

            RequestManager.Instance.AddRequest(id, "Account info was updated successfully.", "Account update failed.");

            _accountManagementDataProvider.SendAccountInfoUpdate(id, accountInfo);
        }

        public void SendUserAccountLinkUpdate(string userName, List<string> accountNames)
        {
            // Follows the same pattern as SendAccountInfoUpdate, with link-specific messages.
            var id = IdGenerator.GenerateInt();

            RequestManager.Instance.AddRequest(id, "Accounts links were updated successfully.", "Account linking failed.");

            _accountManagementDataProvider.SendUserAccountLinkUpdate(id, userName, accountNames);
        }

        #endregion


        #region Messages from Server

        #region Processing user futures - accounts links

        /// <summary>
        /// Links for other users are simply stored and announced. Only the current user's links are
        /// diffed against the previous list.
        /// </summary>
        public void ProcessUserAccountLinksUpdate(UserFuturesAccountLinkInfo userAccountLinkInfo)
        {
            if (_accountService.CurrentUser.UserName != userAccountLinkInfo.User)
            {
                UserAccountLinks[userAccountLinkInfo.User] = userAccountLinkInfo.AccountNames;
                AccountLinksForUserChangedSubject.OnNext(userAccountLinkInfo.User);

                return;
            }

            if (!UserAccountLinks.TryGetValue(userAccountLinkInfo.User, out var userPreviousLinkedAccounts))
            {
                userPreviousLinkedAccounts = new List<string>();
            }

            // For example, a previous list [A, B] and a new list [B, C] give newLinkedAccounts [C]
            // and removedLinkedAccounts [A]. A user seen for the first time has every account
            // counted as new.
            var newLinkedAccounts = userAccountLinkInfo.AccountNames.Except(userPreviousLinkedAccounts).ToList();
            var removedLinkedAccounts = userPreviousLinkedAccounts.Except(userAccountLinkInfo.AccountNames).ToList();

            // Stored before any event fires, so subscribers reading UserAccountLinks see the new
            // links.
            UserAccountLinks[userAccountLinkInfo.User] = userAccountLinkInfo.AccountNames;

            if (removedLinkedAccounts.Count > 0)
            {
                // Removed accounts are published before added ones, and empty lists are not
                // published.
                OnRemovedLinkedAccountsSubject.OnNext(removedLinkedAccounts);
            }

            if (newLinkedAccounts.Count > 0)
            {
                OnNewLinkedAccountsSubject.OnNext(newLinkedAccounts);
            }

            foreach (var accountName in newLinkedAccounts)
            {
                // Each newly linked account gets its own info request with a fresh id; these ids
                // are not registered with RequestManager.
                _accountManagementDataProvider.SendAccountInfoRequest(IdGenerator.GenerateInt(), accountName);
            }

            AccountLinksForUserChangedSubject.OnNext(userAccountLinkInfo.User);
        }

        #endregion

        /// <summary>
        /// Raises no event of its own; observers see the change through the AllAccounts list.
        /// </summary>
        public void ProcessAllAccountNamesResponse(FuturesAccountsNamesResponse response)
        {
            _allAccounts.Clear();
            _allAccounts.AddRange(response.AccountNames);
        }

        public void ProcessAllUserAccountLinksResponse(UserFuturesAccountLinksResponse userAccountLinksResponse)
        {
            // Rebuilds the map from scratch. A user listed twice in the response makes
            // Dictionary.Add throw.
            UserAccountLinks.Clear();

            foreach (var userCryptoAccountLinkInfo in userAccountLinksResponse.UserAccountsLinks)
            {
                UserAccountLinks.Add(userCryptoAccountLinkInfo.User, userCryptoAccountLinkInfo.AccountNames);
            }
        }

        #endregion
    }
}
