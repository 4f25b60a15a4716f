/*
 * Keeps manager-side lists of all account names and of the accounts linked to each user, and sends
 * manager requests through the data provider. Full responses rebuild the names list or the link
 * map. A per-user link update replaces that user's entry. When the update is for the current user
 * of CryptoAccountService, added and removed names are computed and published, and account info is
 * requested for each added name. Outgoing account and link updates are first registered with
 * RequestManager under a generated id, together with their success and failure texts.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using DynamicData;
using DradaLix.Framework.Messages;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DradaLix.Platform.Management;
using DradaLix.Platform.Models.UserInformation;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Management
{
    [Export(typeof(CryptoAccountsManagementService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CryptoAccountsManagementService : IDisposable
    {
        private readonly SourceList<string> _allAccounts = new SourceList<string>();
        private readonly CryptoAccountService _accountService;
        private readonly CryptoAccountManagementDataProvider _accountManagementDataProvider;


        /// <summary>
        /// Maps a user name to the account name lists exactly as received; the lists are stored,
        /// not copied.
        /// </summary>
        private Dictionary<string, List<string>> UserAccountLinks { get; } =
            new Dictionary<string, List<string>>();
        private Subject<UserInfoRecordModel> UserUpdatedSubject { get; } = new Subject<UserInfoRecordModel>();
        private Subject<string> AccountLinksForUserChangedSubject { get; } = new Subject<string>();
        private Subject<List<string>> OnNewLinkedAccountsSubject { get; } = new Subject<List<string>>();
        private Subject<List<string>> OnRemovedLinkedAccountsSubject { get; } = new Subject<List<string>>();

        public IObservableList<string> AllAccounts => _allAccounts;
        IDisposable _subscriptions;

        public IObservable<UserInfoRecordModel> OnUserUpdated => UserUpdatedSubject.AsObservable();
        public IObservable<string> OnAccountLinksForUserChanged => AccountLinksForUserChangedSubject.AsObservable();

        public IObservable<List<string>> OnNewLinkedAccountsObservable => OnNewLinkedAccountsSubject.AsObservable();
        public IObservable<List<string>> OnRemovedLinkedAccountsObservable => OnRemovedLinkedAccountsSubject.AsObservable();

        [ImportingConstructor]
        public CryptoAccountsManagementService(CryptoAccountManagementDataProvider accountManagementDataProvider, CryptoAccountService accountService)
        {
            _accountManagementDataProvider = accountManagementDataProvider;
            _accountService = accountService;
            SubscribeOnServerEvents();
        }

        public void Dispose()
        {
            UnsubscribeFromServerEvents();
        }

        void SubscribeOnServerEvents()
        {
            // An empty CompositeDisposable is created here so that Dispose always has an object to
            // dispose.
            _subscriptions = new CompositeDisposable();
        }

        void UnsubscribeFromServerEvents()
        {
            _subscriptions.Dispose();
        }

        /// <summary>
        /// An unknown user gets a new empty list that is not stored. A known user gets the stored
        /// list itself, so changing the returned list changes the map.
        /// </summary>
        public List<string> SelectAssignedAccountsForUser(string userName)
        {
            List<string> resultList;
            UserAccountLinks.TryGetValue(userName, out resultList);
            return resultList ?? new List<string>();
        }

        /// <summary>
        /// Except returns distinct names. For example, all accounts [A, B, C] with assigned [B]
        /// give [A, C].
        /// </summary>
        public List<string> SelectNonassignedAccountsForUser(string userName)
        {
            var assignedAccounts = SelectAssignedAccountsForUser(userName);
            return _allAccounts.Items.Except(assignedAccounts).ToList();
        }

        public void SendAllUserInfoRequest()
        {
            _accountManagementDataProvider.SendManagerRequest(CryptoManagerRequestType.AllUserInfo);
        }

        public void SendAllAccountNamesRequest()
        {
            _accountManagementDataProvider.SendManagerRequest(CryptoManagerRequestType.AllAccountNames);
        }

        public void SendAllAccountLinksRequest()
        {
            _accountManagementDataProvider.SendManagerRequest(CryptoManagerRequestType.AllAccountLinks);
        }

        public void SendAccountInfoUpdate(CryptoAccountInfo accountInfo)
        {
            // The id is registered with its success and failure texts before the update is sent
            // under that same id.
            int requestId = IdGenerator.GenerateInt();
            RequestManager.Instance.AddRequest(requestId, "Account info was updated successfully.", "Account update failed.");
            _accountManagementDataProvider.SendAccountInfoUpdate(requestId, accountInfo);
        }

        public void SendUserAccountLinkUpdate(string userName, List<string> accountNames)
        {
            int requestId = IdGenerator.GenerateInt();
            RequestManager.Instance.AddRequest(requestId, "Accounts links were updated successfully.", "Account linking failed.");
            _accountManagementDataProvider.SendUserAccountLinkUpdate(requestId, userName, accountNames);
        }

        /// <summary>
        /// For other users, the entry is replaced and only the user-changed event fires. For the
        /// current user, with existing [A, B] and new [B, C], the removed list [A] is published
        /// first, then the added list [C], then account info is requested for C, then the
        /// user-changed event fires.
        /// </summary>
        public void ProcessUserAccountLinksUpdate(UserCryptoAccountLinkInfo userAccountLinkInfo)
        {
            if (_accountService.CurrentUser.UserName != userAccountLinkInfo.User)
            {
                UserAccountLinks[userAccountLinkInfo.User] = userAccountLinkInfo.AccountNames;
                AccountLinksForUserChangedSubject.OnNext(userAccountLinkInfo.User);
                return;
            }

            List<string> existingAccounts;
            // When the current user has no stored entry yet, every name in the update counts as
            // added.
            if (!UserAccountLinks.TryGetValue(userAccountLinkInfo.User, out existingAccounts))
            {
                existingAccounts = new List<string>();
            }

            var addedAccounts = userAccountLinkInfo.AccountNames.Except(existingAccounts).ToList();

            var removedAccounts = existingAccounts.Except(userAccountLinkInfo.AccountNames).ToList();

            UserAccountLinks[userAccountLinkInfo.User] = userAccountLinkInfo.AccountNames;

            if (removedAccounts.Count > 0)
                OnRemovedLinkedAccountsSubject.OnNext(removedAccounts);

            if (addedAccounts.Count > 0)
                OnNewLinkedAccountsSubject.OnNext(addedAccounts);

            foreach (var accountName in addedAccounts)
            {
                // These account info requests get fresh ids that are not registered with
                // RequestManager.
                _accountManagementDataProvider.SendAccountInfoRequest(IdGenerator.GenerateInt(), accountName);
            }

            AccountLinksForUserChangedSubject.OnNext(userAccountLinkInfo.User);
        }

        public void ProcessAllAccountNamesResponse(CryptoAccountsNamesResponse response)
        {
            // The list is cleared before the new names are added, so it always mirrors the latest
            // response.
            _allAccounts.Clear();
            _allAccounts.AddRange(response.AccountNames);
        }

        public void ProcessAllUserAccountLinksResponse(UserCryptoAccountLinksResponse userAccountLinksResponse)
        {
            // The map is rebuilt from scratch. Because Dictionary.Add is used, a user listed twice
            // in one response throws.
            UserAccountLinks.Clear();
            foreach (var userAccountLinkInfo in userAccountLinksResponse.UserAccountsLinks)
            {
                UserAccountLinks.Add(userAccountLinkInfo.User, userAccountLinkInfo.AccountNames);
            }
        }
    }
}
