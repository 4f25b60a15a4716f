/*
 * Gives the futures account-management screens one shared entry point into the current session. It
 * exposes the event streams and listeners of the management and futures execution clients, and
 * forwards account, link and manager requests to the management client. The only state it keeps is
 * the last server state reported by the futures execution client, which it subscribes to on
 * construction and releases in Dispose. Every Send method checks that state through IsConnected
 * and silently does nothing unless it is Connected or Online, so callers get no error and no
 * queued retry.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DradaLix.Framework;
using DradaLix.Framework.DataClients;
using DradaLix.Framework.DataListeners;
using DradaLix.Framework.Messages;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Management
{
    [Export(typeof(FuturesAccountManagementDataProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuturesAccountManagementDataProvider : IDisposable
    {
        private readonly SessionManager _sessionManager;
        /// <summary>
        /// Holds the one server-state subscription made in the constructor; after Dispose releases
        /// it, the cached status stops changing.
        /// </summary>
        private IDisposable _subscriptions;
        /// <summary>
        /// Until the first state event arrives, this keeps ServerState's default value, and
        /// IsConnected answers from that default.
        /// </summary>
        private ServerState FuturesExecutionServerStatus { get; set; }

        [ImportingConstructor]
        public FuturesAccountManagementDataProvider(SessionManager sessionManager)
        {
            _sessionManager = sessionManager;
            SubscribeForServerEvents();
        }

        /// <summary>
        /// Each of these members looks the client up on _sessionManager.Session at the moment it is
        /// read, so a caller that stores the returned stream or listener keeps the one from that
        /// session; AsObservable hides the source's own type from callers.
        /// </summary>
        public IObservable<ServerState> OnFuturesAccountManagementStatus =>
            Observable.AsObservable(_sessionManager.Session.GetManagementDataClient().OnServerStateChanged);

        public IObservable<FuturesExecutorAccountConnectionStatus> OnFuturesAccountConnectionStatus =>
            Observable.AsObservable(_sessionManager.Session.GetFuturesExecutionDataClient()
                .Events.OnFuturesExecutorAccountConnectionStatus);

        public FuturesAccountDataListener Events => _sessionManager.Session.GetManagementDataClient().GetFuturesAccountDataListener();

        public CommonManagementDataListener CommonEvents => _sessionManager.Session.GetManagementDataClient().CommonManagementEvents;

        public FuturesExecutionDataListener ExecutionEvents => _sessionManager.Session.GetFuturesExecutionDataClient().Events;

        /// <summary>
        /// Gates the requests below by the futures execution client's state, even though they are
        /// sent through the management client.
        /// </summary>
        public bool IsConnected => FuturesExecutionServerStatus == ServerState.Connected ||
                                   FuturesExecutionServerStatus == ServerState.Online;

        public void SendLinkedAccountsRequest()
        {
            if (!IsConnected)
                return;

            _sessionManager.Session.GetManagementDataClient().SendLinkedAccountsRequest(new FuturesLinkedAccountsRequest());
        }

        public void SendAccountInfoUpdate(int requestId, FuturesAccountInfo accountInfo)
        {
            if (!IsConnected)
                return;

            _sessionManager.Session.GetManagementDataClient().SendAccountInfoUpdateRequest(new FuturesAccountInfoUpdateRequest
            {
                RequestId = requestId,
                AccountInfo = accountInfo
            });
        }

        public void SendUserAccountLinkUpdate(int requestId, string userName,
            System.Collections.Generic.List<string> accountNames)
        {
            if (!IsConnected)
                return;

            _sessionManager.Session.GetManagementDataClient().SendUserAccountLinkUpdateRequest(new UserFuturesAccountLinkInfoUpdateRequest
            {
                RequestId = requestId,
                User = userName,
                AccountNames = accountNames
            });
        }

        public void SendAccountInfoRequest(int requestId, string accountName)
        {
            if (!IsConnected)
                return;

            _sessionManager.Session.GetManagementDataClient().SendAccountInfoRequest(new FuturesAccountInfoRequest
            {
                RequestId = requestId,
                AccountName = accountName
            });
        }

        public void SendManagerRequest(byte requestType)
        {
            if (!IsConnected)
                return;

            // The byte is passed through as InfoType with no range check.
            _sessionManager.Session.GetManagementDataClient().SendManagerRequest(new ManagerRequest
            {
                InfoType = requestType
            });
        }

        public void Dispose()
        {
            UnsubscribeForServerEvents();
        }


        /// <summary>
        /// Runs from the constructor, so the status is tracked from creation; the handler only
        /// stores each new state.
        /// </summary>
        private void SubscribeForServerEvents()
        {
            _subscriptions = new CompositeDisposable
            {
                _sessionManager.Session.GetFuturesExecutionDataClient().OnServerStateChanged
                    .Subscribe(OnFuturesExecutionConnectionChanged),
            };
        }

        private void UnsubscribeForServerEvents()
        {
            _subscriptions.Dispose();
        }

        private void OnFuturesExecutionConnectionChanged(ServerState serverState)
        {
            FuturesExecutionServerStatus = serverState;
        }
    }
}
