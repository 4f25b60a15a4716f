/*
 * Connects authentication, management-server and execution-server event streams to the crypto
 * account services. The constructor stores its four dependencies and then subscribes, so handlers
 * can run as soon as MEF builds the shared instance. Each handler passes its message to either
 * CryptoAccountService or CryptoAccountsManagementService. When the management server reaches
 * Running, the engine starts a request chain: linked accounts for every user, and account names,
 * user info and account links for users whose ManagerType is not None. All subscriptions live in
 * one CompositeDisposable, which Dispose releases.
 */
using DradaLix.Framework.Messages;
using DradaLix.Platform.Shared.Services;
using DradaLix.Shared;
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Collections.Generic;

namespace DradaLix.Platform.Crypto.Management
{
    [Export(typeof(CryptoAccountManagementDataEngine))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CryptoAccountManagementDataEngine : IDisposable
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly CryptoAccountManagementDataProvider _cryptoAccountManagementDataProvider;
        private readonly CryptoAccountService _cryptoAccountService;
        private readonly CryptoAccountsManagementService _cryptoAccountsManagementService;
        private IDisposable _subscriptions;

        [ImportingConstructor]
        public CryptoAccountManagementDataEngine(
            IAuthenticationService authenticationService,
            CryptoAccountManagementDataProvider cryptoAccountManagementDataProvider,
            CryptoAccountService cryptoAccountService,
            CryptoAccountsManagementService cryptoAccountsManagementService)
        {
            _authenticationService = authenticationService;
            _cryptoAccountManagementDataProvider = cryptoAccountManagementDataProvider;
            _cryptoAccountService = cryptoAccountService;
            _cryptoAccountsManagementService = cryptoAccountsManagementService;

            // The fields are assigned first because the subscription step reads them. Subscribing
            // inside the constructor means no caller has to remember a separate start call.
            SubscribeForServerEvents();
        }


        private void SubscribeForServerEvents()
        {
            // Holds thirteen subscriptions, so one Dispose call tears them all down. The
            // provider's Events, CommonEvents and ExecutionEvents properties are read once here,
            // so the listeners of the session current at construction are the ones subscribed.
            _subscriptions = new CompositeDisposable(

                _authenticationService.AuthenticationSuccessResponse
                    .Subscribe(ProcessAuthenticationSuccessResponse),

                _cryptoAccountManagementDataProvider.OnCryptoAccountManagementStatus
                    .Subscribe(OnCryptoAccountManagementStatus),

                _cryptoAccountManagementDataProvider.Events.OnAccountInfoResponse
                    .Subscribe(OnAccountInfoResponse),

                _cryptoAccountManagementDataProvider.Events.OnAccountInfoUpdate
                    .Subscribe(OnAccountInfoUpdate),

                _cryptoAccountManagementDataProvider.ExecutionEvents.OnAccountOpenUpdate
                    .Subscribe(OnAccountInfoCryptoOpenUpdate),

                _cryptoAccountManagementDataProvider.Events.OnCryptoAccountsNamesResponse
                    .Subscribe(OnAllAccountNamesResponse),

                _cryptoAccountManagementDataProvider.Events.OnLinkedAccountsResponse
                    .Subscribe(OnLinkedAccountsResponse),

                _cryptoAccountManagementDataProvider.OnCryptoAccountConnectionStatus
                    .Subscribe(OnAccountConnectionState),

                _cryptoAccountManagementDataProvider.Events.OnUserAccountLinksUpdate
                    .Subscribe(OnUserAccountLinksUpdate),

                _cryptoAccountManagementDataProvider.CommonEvents.OnUserInfoUpdate
                    .Subscribe(OnUserInfoUpdate),

                _cryptoAccountManagementDataProvider.CommonEvents.OnAllUsersInfoResponse
                    .Subscribe(OnAllUserInfoesResponse),

                _cryptoAccountManagementDataProvider.Events.OnAllUserCryptoAccountLinksResponse
                    .Subscribe(OnAllUserAccountLinksResponse),

                _cryptoAccountsManagementService.OnRemovedLinkedAccountsObservable
                    .Subscribe(OnOldAccounts));
        }

        private void ProcessAuthenticationSuccessResponse(AuthenticationSuccessResponse response)
        {
            // The user stored here is the one OnCryptoAccountManagementStatus reads for
            // ManagerType. For manager requests to go out, authentication success must already
            // have arrived when the management server reports Running.
            _cryptoAccountService.UpdateCurrentUser(response.UserInfo);
        }

        private void OnCryptoAccountManagementStatus(ServerState serverState)
        {
            // Every other state is ignored, including Reconnecting, so a reconnect re-sends the
            // requests only once Running is reported again.
            if (serverState != ServerState.Running)
            {
                return;
            }

            // Sent for every user. The provider drops this request unless its own management
            // status, set from the same server-state stream, is Running or Reconnecting.
            _cryptoAccountManagementDataProvider.SendLinkedAccountsRequest();

            // Users with ManagerType None get only their linked accounts and skip the three
            // account-wide requests below.
            if (_cryptoAccountService.CurrentUser.ManagerType == ManagerType.None)
            {
                return;
            }

            // The replies come back through OnAllAccountNamesResponse, OnAllUserInfoesResponse and
            // OnAllUserAccountLinksResponse.
            _cryptoAccountsManagementService.SendAllAccountNamesRequest();
            _cryptoAccountsManagementService.SendAllUserInfoRequest();
            _cryptoAccountsManagementService.SendAllAccountLinksRequest();
        }

        private void OnAccountInfoResponse(CryptoAccountInfoResponse accountInfoResponse)
        {
            _cryptoAccountService.ProcessAccountInfoResponse(accountInfoResponse);
        }

        private void OnAccountInfoUpdate(CryptoAccountInfoUpdate accountInfoUpdate)
        {
            _cryptoAccountService.ProcessAccountInfoUpdate(accountInfoUpdate);
        }

        private void OnAccountInfoCryptoOpenUpdate(AccountCryptoOpenUpdate accountCryptoOpenUpdate)
        {
            _cryptoAccountService.ProcessAccountInfoCryptoOpenUpdate(accountCryptoOpenUpdate);
        }

        private void OnAccountConnectionState(CryptoExecutorAccountConnectionStatus connectionState)
        {
            _cryptoAccountService.ProcessAccountConnectionState(connectionState);
        }

        private void OnAllAccountNamesResponse(CryptoAccountsNamesResponse accountsNamesResponse)
        {
            _cryptoAccountsManagementService.ProcessAllAccountNamesResponse(accountsNamesResponse);
        }

        private void OnLinkedAccountsResponse(CryptoLinkedAccountsResponse linkedAccounts)
        {
            _cryptoAccountService.ProcessLinkedAccountsResponse(linkedAccounts);
        }

        private void OnUserAccountLinksUpdate(UserCryptoAccountLinkInfo userAccountLinkInfo)
        {
            _cryptoAccountsManagementService.ProcessUserAccountLinksUpdate(userAccountLinkInfo);
        }

        private void OnUserInfoUpdate(UserInfo userInfo) { }
        private void OnAllUserInfoesResponse(UsersInfoResponse userInfoesResponse) { }


        private void OnAllUserAccountLinksResponse(UserCryptoAccountLinksResponse userAccountLinksResponse)
        {
            _cryptoAccountsManagementService.ProcessAllUserAccountLinksResponse(userAccountLinksResponse);
        }

        /// <summary>
        /// Receives names of accounts that the management service reports as removed from the
        /// links, and passes them to the account service so it can drop its own state for them.
        /// </summary>
        private void OnOldAccounts(List<string> oldAccounts)
        {
            _cryptoAccountService.ProcessRemovedLinkedAccounts(oldAccounts);
        }

        public void Dispose()
        {
            // Ends all thirteen subscriptions together. No handler runs after this returns.
            _subscriptions.Dispose();
        }
    }
}
