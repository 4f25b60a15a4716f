/*
 * Gives one view of the session's management and crypto-execution data clients: their event
 * streams as observables or listener objects, and methods that send account-management requests.
 * It keeps two server states from its own subscriptions. The execution-server state drives
 * IsConnected, which gates the account-info, link-update, info-request and manager requests. The
 * management-server state gates only the linked-accounts request. Every public property resolves
 * the client from _sessionManager.Session each time it is read, so callers get whatever session is
 * current at that moment.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DradaLix.Framework;
using DradaLix.Framework.DataClients;
using System.Collections.Generic;
using DradaLix.Framework.Messages;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Management
{
    [Export(typeof(CryptoAccountManagementDataProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CryptoAccountManagementDataProvider : IDisposable
    {
        private readonly SessionManager _sessionManager;
        private IDisposable _subscriptions;

        /// <summary>
        /// Holds the enum's default value until the first execution-server state event arrives, so
        /// IsConnected is false until then unless that default is Running or Reconnecting.
        /// </summary>
        private ServerState CryptoExecutionServerStatus { get; set; }

        /// <summary>
        /// Set only from management server state changes.
        /// </summary>
        private ServerState ManagementServerStatus { get; set; }

        [ImportingConstructor]
        public CryptoAccountManagementDataProvider(SessionManager sessionManager)
        {
            _sessionManager = sessionManager;

            SubscribeForServerEvents();
        }

        /// <summary>
        /// Each read wraps the current management client's state stream in a new AsObservable,
        /// which hides the underlying source type from subscribers.
        /// </summary>
        public IObservable<ServerState> OnCryptoAccountManagementStatus =>
            _sessionManager.Session.GetManagementDataClient().OnServerStateChanged.AsObservable();

        public IObservable<CryptoExecutorAccountConnectionStatus> OnCryptoAccountConnectionStatus =>
            _sessionManager.Session.GetCryptoExecutionDataClient().Events.OnCryptoExecutorAccountConnectionStatus.AsObservable();

        public CryptoAccountDataListener Events => _sessionManager.Session.GetManagementDataClient().GetCryptoAccountDataListener();

        public CommonManagementDataListener CommonEvents => _sessionManager.Session.GetManagementDataClient().CommonManagementEvents;

        public CryptoExecutionDataListener ExecutionEvents => _sessionManager.Session.GetCryptoExecutionDataClient().Events;

        /// <summary>
        /// Reconnecting counts as connected, so requests are still sent during a reconnect instead
        /// of being dropped.
        /// </summary>
        public bool IsConnected => CryptoExecutionServerStatus == ServerState.Running ||
                                   CryptoExecutionServerStatus == ServerState.Reconnecting;


        public void SendLinkedAccountsRequest()
        {
            // Unlike the other send methods, this one checks the management-server state instead
            // of IsConnected. It can therefore go out while the execution server is down.
            if (ManagementServerStatus != ServerState.Running &&
                ManagementServerStatus != ServerState.Reconnecting) return;

            _sessionManager.Session
                .GetManagementDataClient()
                .SendLinkedAccountsRequest(new CryptoLinkedAccountsRequest());
        }

        /// <summary>
        /// When not connected the call returns silently. Nothing is queued, raised or reported, so
        /// the caller cannot tell the request was dropped.
        /// </summary>
        public void SendAccountInfoUpdate(int requestId, CryptoAccountInfo accountInfo)
        {
            if (!IsConnected) return;

            _sessionManager.Session.GetManagementDataClient()
                .SendAccountInfoUpdateRequest(new CryptoAccountInfoUpdateRequest
                {
                    RequestId = requestId,
                    AccountInfo = accountInfo
                });
        }

        public void SendUserAccountLinkUpdate(int requestId, string userName, List<string> accountNames)
        {
            if (!IsConnected) return;

            _sessionManager.Session.GetManagementDataClient()
                .SendUserAccountLinkUpdateRequest(new UserCryptoAccountLinkInfoUpdateRequest
                {
                    RequestId = requestId,
                    User = userName,
                    AccountNames = accountNames
                });
        }

        public void SendAccountInfoRequest(int requestId, string accountName)
        {
            if (!IsConnected) return;

            _sessionManager.Session.GetManagementDataClient()
                .SendAccountInfoRequest(new CryptoAccountInfoRequest
                {
                    RequestId = requestId,
                    AccountName = accountName
                });
        }

        /// <summary>
        /// The byte is passed unchanged as the message's InfoType. Its meaning is defined by the
        /// receiving server.
        /// </summary>
        public void SendManagerRequest(byte requestType)
        {
            if (!IsConnected) return;

            _sessionManager.Session.GetManagementDataClient()
                .SendManagerRequest(new ManagerRequest
                {
                    InfoType = requestType
                });
        }

        public void Dispose()
        {
            UnsubscribeForServerEvents();
        }

        private void SubscribeForServerEvents()
        {
            // Both subscriptions target the session present at construction. The management-state
            // handler just records the latest state for SendLinkedAccountsRequest.
            _subscriptions = new CompositeDisposable(
                _sessionManager.Session.GetCryptoExecutionDataClient().OnServerStateChanged
                    .Subscribe(OnCryptoExecutionConnectionChanged),
                _sessionManager.Session.GetManagementDataClient().OnServerStateChanged
                    .Subscribe(state => ManagementServerStatus = state));
        }

        private void UnsubscribeForServerEvents()
        {
            // Stops both state updates, so IsConnected and the management gate keep their last
            // values afterward.
            _subscriptions.Dispose();
        }

        private void OnCryptoExecutionConnectionChanged(ServerState serverState)
        {
            CryptoExecutionServerStatus = serverState;
        }
    }
}
