/*
 * Forwards authentication and server messages to two account services, and turns an Online
 * management status into account data requests. The constructor stores the four injected services
 * and then subscribes, so every field a handler reads is set before any event can arrive. A
 * successful authentication sets the current user on the account service. That user's manager type
 * later decides how many requests an Online state sends. The management service's removed-accounts
 * stream is routed back into the account service, so the engine connects the two services in both
 * directions.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Shared.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Management
{
    /// <summary>
    /// Routes authentication and server events to the account services for as long as this shared
    /// instance lives.
    /// </summary>
    [Export(typeof(FuturesAccountManagementDataEngine))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuturesAccountManagementDataEngine : IDisposable
    {
        /// <summary>
        /// Assigned once during construction by SubscribeForServerEvents and read only by Dispose.
        /// </summary>
        private IDisposable _subscriptions;

        /// <summary>
        /// Used only as the source of the authentication success stream.
        /// </summary>
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// Supplies most of the event streams and also receives the linked-accounts request sent on
        /// an Online state.
        /// </summary>
        private readonly FuturesAccountManagementDataProvider _futuresAccountManagementDataProvider;
        /// <summary>
        /// Holds the current user whose ManagerType decides how much is loaded on Online, and takes
        /// the per-account data.
        /// </summary>
        private readonly FuturesAccountService _futuresAccountService;
        /// <summary>
        /// Sends the manager-only requests, handles their replies, and publishes the removed linked
        /// accounts passed back to the account service.
        /// </summary>
        private readonly FuturesAccountsManagementService _futuresAccountsManagementService;

        [ImportingConstructor]
        public FuturesAccountManagementDataEngine(IAuthenticationService authenticationService,
            FuturesAccountManagementDataProvider futuresAccountManagementDataProvider,
            FuturesAccountService futuresAccountService, FuturesAccountsManagementService futuresAccountsManagementService)
        {
            // All four fields are assigned before subscribing, because a stream may call a handler
            // as soon as it is subscribed, and the handlers read these fields.
            _authenticationService = authenticationService;
            _futuresAccountManagementDataProvider = futuresAccountManagementDataProvider;
            _futuresAccountService = futuresAccountService;
            _futuresAccountsManagementService = futuresAccountsManagementService;

            // Subscribing in the constructor means only events raised after this part is created
            // are handled.
            SubscribeForServerEvents();
        }

        private void SubscribeForServerEvents()
        {
            // One composite holds every subscription, so a single Dispose ends them all.
            _subscriptions = new CompositeDisposable
            {
                _authenticationService.AuthenticationSuccessResponse.Subscribe(ProcessAuthenticationSuccessResponse),
                _futuresAccountManagementDataProvider.OnFuturesAccountManagementStatus.Subscribe(OnFuturesAccountManagementStatus),
                _futuresAccountManagementDataProvider.Events.OnAccountInfoResponse.Subscribe(OnAccountInfoResponse),
                _futuresAccountManagementDataProvider.Events.OnAccountInfoUpdate.Subscribe(OnAccountInfoUpdate),
                _futuresAccountManagementDataProvider.ExecutionEvents.OnAccountOpenUpdate.Subscribe(OnAccountInfoFuturesOpenUpdate),
                _futuresAccountManagementDataProvider.Events.OnFuturesAccountsNamesResponse.Subscribe(OnAllAccountNamesResponse),
                _futuresAccountManagementDataProvider.Events.OnLinkedAccountsResponse.Subscribe(OnLinkedAccountsResponse),
                _futuresAccountManagementDataProvider.OnFuturesAccountConnectionStatus.Subscribe(OnAccountConnectionState),
                _futuresAccountManagementDataProvider.Events.OnUserAccountLinksUpdate.Subscribe(OnUserAccountLinksUpdate),
                _futuresAccountManagementDataProvider.CommonEvents.OnUserInfoUpdate.Subscribe(OnUserInfoUpdate),
                _futuresAccountManagementDataProvider.CommonEvents.OnAllUsersInfoResponse.Subscribe(OnAllUserInfoesResponse),
                _futuresAccountManagementDataProvider.Events.OnAllUserFuturesAccountLinksResponse.Subscribe(OnAllUserAccountLinksResponse),
                _futuresAccountsManagementService.OnRemovedLinkedAccountsObservable.Subscribe(OnOldAccounts),
            };
        }

        private void ProcessAuthenticationSuccessResponse(AuthenticationSuccessResponse response)
        {
            // The Online handler reads CurrentUser.ManagerType, so the user set here decides
            // whether a later Online state also sends the manager requests.
            _futuresAccountService.UpdateCurrentUser(response.UserInfo);
        }

        /// <summary>
        /// Example: after Online, a user whose ManagerType is None causes one request and any other
        /// manager type causes four. Every further Online repeats the same requests.
        /// </summary>
        private void OnFuturesAccountManagementStatus(ServerState serverState)
        {
            // Acts only on Online. Any other state, including a drop, sends nothing.
            if (serverState != ServerState.Online)
                return;

            // The provider drops this request without notice unless the execution server is
            // Connected or Online.
            _futuresAccountManagementDataProvider.SendLinkedAccountsRequest();

            // Users with no manager type stop after the linked-accounts request. Managers also
            // load all account names, all user info and all account links.
            if (_futuresAccountService.CurrentUser.ManagerType == ManagerType.None)
                return;

            // These three requests go through the management service rather than the provider, and
            // are sent in this fixed order.
            _futuresAccountsManagementService.SendAllAccountNamesRequest();
            _futuresAccountsManagementService.SendAllUserInfoRequest();
            _futuresAccountsManagementService.SendAllAccountLinksRequest();
        }

        private void OnAccountInfoResponse(FuturesAccountInfoResponse accountInfoResponse)
        {
            // The engine adds no filtering or ordering of its own. Snapshots and incremental
            // updates each go to their own account service method.
            _futuresAccountService.ProcessAccountInfoResponse(accountInfoResponse);
        }

        private void OnAccountInfoUpdate(FuturesAccountInfoUpdate accountInfoUpdate)
        {
            _futuresAccountService.ProcessAccountInfoUpdate(accountInfoUpdate);
        }

        private void OnAccountInfoFuturesOpenUpdate(AccountFuturesOpenUpdate accountFuturesOpenUpdate)
        {
            // This stream comes from the provider's ExecutionEvents group, not the Events group
            // used by the other account info handlers.
            _futuresAccountService.ProcessAccountInfoFuturesOpenUpdate(accountFuturesOpenUpdate);
        }

        private void OnAccountConnectionState(FuturesExecutorAccountConnectionStatus connectionState)
        {
            _futuresAccountService.ProcessAccountConnectionState(connectionState);
        }

        private void OnAllAccountNamesResponse(FuturesAccountsNamesResponse accountsNamesResponse)
        {
            // Reply to the all-account-names request that Online sends for managers.
            _futuresAccountsManagementService.ProcessAllAccountNamesResponse(accountsNamesResponse);
        }

        private void OnLinkedAccountsResponse(FuturesLinkedAccountsResponse linkedAccounts)
        {
            // Reply to the linked-accounts request that every Online state sends.
            _futuresAccountService.ProcessLinkedAccountsResponse(linkedAccounts);
        }

        private void OnUserAccountLinksUpdate(UserFuturesAccountLinkInfo userAccountLinkInfo)
        {
            _futuresAccountsManagementService.ProcessUserAccountLinksUpdate(userAccountLinkInfo);
        }

        private void OnUserInfoUpdate(UserInfo userInfo)
        {
        }

        private void OnAllUserInfoesResponse(UsersInfoResponse userInfoesResponse)
        {
        }

        private void OnAllUserAccountLinksResponse(UserFuturesAccountLinksResponse userAccountLinksResponse)
        {
            // Reply to the all-account-links request that Online sends for managers.
            _futuresAccountsManagementService.ProcessAllUserAccountLinksResponse(userAccountLinksResponse);
        }

        /// <summary>
        /// Accounts the management service reports as no longer linked are passed on to the account
        /// service.
        /// </summary>
        private void OnOldAccounts(System.Collections.Generic.List<string> oldAccounts)
        {
            // The list is passed on as received, and the engine keeps no reference to it.
            _futuresAccountService.ProcessRemovedLinkedAccounts(oldAccounts);
        }

        /// <summary>
        /// After this no handler here runs again. The injected services themselves are not
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            // A second call does nothing more, because a CompositeDisposable ignores repeated
            // disposal.
            _subscriptions.Dispose();
        }
    }
}
