/*
 * Holds admin-side data: the list of all equity account names and each user's linked accounts.
 * Full responses replace those collections wholesale, while single link updates overwrite one
 * user's entry. For the current user, it also works out which accounts were added and removed,
 * publishes both, and sends an account info request for each added account.
 * AccountLinksForUserChanged carries the user name for every link update.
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

namespace DradaLix.Platform.Equity.Management
{
    [Export(typeof(AccountsManagementService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AccountsManagementService
    {
        private readonly AccountManagementRequestService _accountManagementRequestService;
        private readonly AccountService _accountService;
        private readonly Subject<string> _accountLinksForUserChangedSubject = new Subject<string>();

        private readonly SourceList<string> _allAccounts = new SourceList<string>();

        /// <summary>
        /// Maps user name to that user's linked account names, storing the list taken from the
        /// message.
        /// </summary>
        private readonly Dictionary<string, List<string>> _allUserAccountLinks = new Dictionary<string, List<string>>();

        private readonly Subject<List<string>> _currentUserNewLinkedAccountsSubject =
            new Subject<List<string>>();

        private readonly Subject<List<string>> _currentUserRemovedLinkedAccountsSubject =
            new Subject<List<string>>();

        [ImportingConstructor]
        public AccountsManagementService(AccountManagementRequestService accountManagementRequestService,
                                         AccountService accountService)
        {
            _accountManagementRequestService = accountManagementRequestService;
            _accountService = accountService;
        }

        public IObservableList<string> AllAccounts => _allAccounts;
        public IObservable<string> AccountLinksForUserChanged => _accountLinksForUserChangedSubject.AsObservable();
        public IObservable<List<string>> CurrentUserNewLinkedAccounts => _currentUserNewLinkedAccountsSubject.AsObservable();
        public IObservable<List<string>> CurrentUserRemovedLinkedAccounts => _currentUserRemovedLinkedAccountsSubject.AsObservable();

        public List<string> SelectAssignedAccountsForUser(string userName)
        {
            // An unknown user yields a new empty list. A known user yields the stored list itself.
            _allUserAccountLinks.TryGetValue(userName, out var assignedAccounts);

            return assignedAccounts ?? new List<string>();
        }

        public List<string> SelectNonAssignedAccountsForUser(string userName)
        {
            var assignedAccounts = SelectAssignedAccountsForUser(userName);

            // Except is set-based, so duplicates are also removed. For example, with all accounts
            // {A,B,C} and assigned {B}, the result is {A,C}.
            return _allAccounts.Items.Except(assignedAccounts).ToList();
        }

        public void ProcessUserAccountLinksUpdate(UserEquityAccountLinkInfo userAccountLinkInfo)
        {
            // The current user goes through the diffing path. Everyone else just has their entry
            // overwritten.
            if (_accountService.CurrentUser.UserName.Equals(userAccountLinkInfo.User))
                UpdateAccountLinksForCurrentUser(userAccountLinkInfo);
            else
                UpdateAccountLinks(userAccountLinkInfo);

            _accountLinksForUserChangedSubject.OnNext(userAccountLinkInfo.User);
        }

        /// <summary>
        /// Replaces the full list of account names. The Clear followed by AddRange produces two
        /// change notifications for subscribers.
        /// </summary>
        public void ProcessAllAccountNamesResponse(EquityAccountsNamesResponse response)
        {
            _allAccounts.Clear();
            _allAccounts.AddRange(response.AccountNames);
        }

        public void ProcessAllUserAccountLinksResponse(UserEquityAccountLinksResponse userAccountLinksResponse)
        {
            _allUserAccountLinks.Clear();
            foreach (var userAccountLinkInfo in userAccountLinksResponse.UserAccountsLinks)
            {
                // A user that appears twice in one response makes Dictionary.Add throw.
                _allUserAccountLinks.Add(userAccountLinkInfo.User, userAccountLinkInfo.AccountNames);
            }
        }

        private void UpdateAccountLinks(UserEquityAccountLinkInfo userAccountLinkInfo)
        {
            _allUserAccountLinks[userAccountLinkInfo.User] = userAccountLinkInfo.AccountNames;
        }

        private void UpdateAccountLinksForCurrentUser(UserEquityAccountLinkInfo userAccountLinkInfo)
        {
            // A current user with no stored entry is treated as having no accounts, so every
            // account in the message counts as added.
            if (!_allUserAccountLinks.TryGetValue(userAccountLinkInfo.User, out var assignedAccounts))
                assignedAccounts = new List<string>();

            // For example, stored {A,B} and new {B,C} give added {C} and deleted {A}.
            var addedAccounts = userAccountLinkInfo.AccountNames.Except(assignedAccounts).ToList();
            var deletedAccounts = assignedAccounts.Except(userAccountLinkInfo.AccountNames).ToList();
            _allUserAccountLinks[userAccountLinkInfo.User] = userAccountLinkInfo.AccountNames;

            // Removals are published before additions, and empty lists are not published.
            if (deletedAccounts.Count > 0) _currentUserRemovedLinkedAccountsSubject.OnNext(deletedAccounts);
            if (addedAccounts.Count > 0) _currentUserNewLinkedAccountsSubject.OnNext(addedAccounts);
            foreach (var account in addedAccounts)
            {
                // One info request per added account, each with a freshly generated integer id.
                _accountManagementRequestService.SendAccountInfoRequest(IdGenerator.GenerateInt(), account);
            }
        }
    }
}
