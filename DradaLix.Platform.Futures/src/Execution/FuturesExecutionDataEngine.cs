/*
 * Distributes futures execution messages from the server, and order actions raised locally, to the
 * services that hold activity, orders, pending orders, trades, positions and exposure.
 * SubscribeToEvents binds each listener or service observable to a handler, and the handler fans
 * the message out to the relevant services in a fixed order. When the server becomes Active, the
 * engine requests the supported routes and a full execution-history snapshot. A history reply goes
 * to each service's ProcessHistory, unless it answers a request made for newly linked accounts;
 * those replies go to the ProcessNewLinkedAccountsHistory methods instead. Removed accounts make
 * every service drop their records, and requests are sent only while connected.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using DradaLix.Framework;
using DradaLix.Framework.DataClients;
using DradaLix.Framework.DataListeners;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Futures.Helpers;
using DradaLix.Platform.Futures.Management;
using DradaLix.Platform.Futures.Utility;
using DradaLix.Platform.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Execution
{
    /// <summary>
    /// NonShared makes MEF build a separate engine for each import, whereas the services it feeds
    /// are resolved by their own policies.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(FuturesExecutionDataEngine))]
    public sealed class FuturesExecutionDataEngine : BaseTradingDataEngine<FuturesExecutionDataClient,
        FuturesExecutionDataListener>
    {
        /// <summary>
        /// These are set once by the importing constructor and are only read afterwards.
        /// </summary>
        private readonly IFuturesActivityService _futuresActivityService;
        private readonly FuturesPositionService _futuresPositionService;
        private readonly FuturesExposureService _futuresExposureService;
        private readonly FuturesPendingService _futuresPendingService;
        private readonly FuturesTradeService _futuresTradeService;
        private readonly FuturesOrdersService _futuresOrdersService;
        private readonly FuturesAccountsManagementService _futuresAccountsManagementService;
        private readonly FuturesOrderExecutionService _futuresOrderExecutionService;
        private readonly FuturesRoutesManager _routesManager;

        /// <summary>
        /// Holds the request id of the latest history request made for newly linked accounts.
        /// </summary>
        private int NewAccountsExecutionHistoryRequestId { get; set; } = -123456;

        /// <summary>
        /// Ids of history requests for newly linked accounts still awaiting a reply.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<int> _newAccountsRequestIds = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// MEF builds the engine through this constructor. The base class receives the session's
        /// futures execution data client together with that client's Events, which serve as the
        /// DataListener used in SubscribeToEvents.
        /// </summary>
        [ImportingConstructor]
        public FuturesExecutionDataEngine(SessionManager sessionManager,
            FuturesOrderExecutionService futuresOrderExecutionService,
            IFuturesActivityService futuresActivityService,
            FuturesPositionService futuresPositionService,
            FuturesExposureService futuresExposureService,
            FuturesPendingService futuresPendingService,
            FuturesTradeService futuresTradeService,
            FuturesOrdersService futuresOrdersService,
            FuturesAccountsManagementService futuresAccountsManagementService, FuturesRoutesManager routesManager) :
            base(sessionManager.Session.GetFuturesExecutionDataClient(),
                sessionManager.Session.GetFuturesExecutionDataClient().Events)
        {
            _futuresOrderExecutionService = futuresOrderExecutionService;
            _futuresActivityService = futuresActivityService;
            _futuresPositionService = futuresPositionService;
            _futuresExposureService = futuresExposureService;
            _futuresPendingService = futuresPendingService;
            _futuresTradeService = futuresTradeService;
            _futuresOrdersService = futuresOrdersService;
            _futuresAccountsManagementService = futuresAccountsManagementService;
            _routesManager = routesManager;
        }

        public override string EngineName => "FuturesExecutionDataEngine";

        /// <summary>
        /// All subscriptions are combined into one CompositeDisposable, so disposing it ends them
        /// together. ProcessOrderError is subscribed twice: once for errors reported by the server
        /// and once for errors raised by the order execution service.
        /// </summary>
        protected override IDisposable SubscribeToEvents()
        {
            return new CompositeDisposable(
                DataListener.OnFuturesExecutionHistoryResponse.Subscribe(ProcessExecutionHistory),
                DataListener.OnSupportedFuturesRoutesResponse.Subscribe(ProcessSupportedFuturesRoutesResponse),
                DataListener.OnFuturesSending.Subscribe(ProcessSending),
                DataListener.OnFuturesPending.Subscribe(ProcessPending),
                DataListener.OnFuturesReject.Subscribe(ProcessReject),
                DataListener.OnFuturesTrade.Subscribe(ProcessTrade),
                DataListener.OnFuturesCancelling.Subscribe(ProcessCancelling),
                DataListener.OnFuturesCancelReject.Subscribe(ProcessRejectCancel),
                DataListener.OnFuturesCanceled.Subscribe(ProcessCancelled),
                DataListener.OnFuturesOrderError.Subscribe(ProcessOrderError),
                DataListener.OnFuturesAlert.Subscribe(ProcessAlert),
                DataListener.OnPositionUpdate.Subscribe(ProcessPosition),
                DataListener.OnPositionOpenUpdate.Subscribe(ProcessPositionOpen),
                _futuresOrderExecutionService.OnNewOrder.Subscribe(ProcessNewOrder),
                _futuresOrderExecutionService.OnCancelOrder.Subscribe(ProcessNewOrderCancel),
                _futuresOrderExecutionService.OnOrderError.Subscribe(ProcessOrderError),
                _futuresAccountsManagementService.OnNewLinkedAccountsObservable.Subscribe(ProcessNewLinkedAccounts),
                _futuresAccountsManagementService.OnRemovedLinkedAccountsObservable.Subscribe(
                    ProcessRemovedLinkedAccounts));
        }

        /// <summary>
        /// The base handling runs first. The order execution service then learns of every state,
        /// Active or not. Only a change to Active goes on to send requests.
        /// </summary>
        protected override void ProcessServeStateChanged(ServerState serverState)
        {
            base.ProcessServeStateChanged(serverState);

            _futuresOrderExecutionService.ProcessExecutionConnectionState(serverState);

            if (serverState != ServerState.Active) return;

            // The routes request is sent before the history snapshot request. Both are skipped if
            // IsConnected is false at this point.
            SendSupportedFuturesRoutesRequest();

            // No RequestId or AccountNames are set on this request. Its reply takes the
            // full-history branch of ProcessExecutionHistory as long as its id is not one recorded
            // in _newAccountsRequestIds.
            SendExecutionHistoryRequest(new FuturesExecutionHistoryRequest
            {
                FuturesExecutionHistoryRequestType =
                    FuturesExecutionHistoryRequestType.FuturesExecutionHistoryRequestTypeSnapshot
            });
        }

        /// <summary>
        /// DefaultRoutes is sorted in place, so the routes manager receives the configuration with
        /// its default routes already in sorted order.
        /// </summary>
        private void ProcessSupportedFuturesRoutesResponse(SupportedFuturesRoutesResponse response)
        {
            response.RoutesConfiguration.DefaultRoutes.Sort();
            _routesManager.UpdateCurrentRoutesConfiguration(response.RoutesConfiguration);
        }

        /// <summary>
        /// An open update changes an exposure record only if one already exists for the account and
        /// symbol; it never creates one.
        /// </summary>
        private void ProcessPositionOpen(FuturesPositionOpenUpdate positionOpen)
        {
            _futuresPositionService.ProcessPositionOpen(positionOpen);
            _futuresExposureService.ProcessRiskPerSymbolOpen(positionOpen);
        }

        /// <summary>
        /// A position update reaches the activity, position and exposure services in that order.
        /// The exposure service creates a record for an unseen account and symbol.
        /// </summary>
        private void ProcessPosition(FuturesPosition position)
        {
            _futuresActivityService.ProcessPosition(position);
            _futuresPositionService.ProcessPosition(position);
            _futuresExposureService.ProcessExposure(position);
        }

        /// <summary>
        /// New orders and cancels come from the local order execution service, not from the server,
        /// and are logged as activity before the orders service sees them.
        /// </summary>
        private void ProcessNewOrder(NewFuturesOrder newOrder)
        {
            _futuresActivityService.ProcessNewOrder(newOrder);
            _futuresOrdersService.ProcessNewOrder(newOrder);
        }

        private void ProcessNewOrderCancel(CancelFuturesOrder newOrderCancel)
        {
            _futuresActivityService.ProcessNewCancelOrder(newOrderCancel);
            _futuresOrdersService.ProcessNewCancelOrder(newOrderCancel);
        }

        /// <summary>
        /// Errors from either source are also passed back to the order execution service, after the
        /// activity and orders services have handled them.
        /// </summary>
        private void ProcessOrderError(FuturesOrderError orderError)
        {
            _futuresActivityService.ProcessOrderError(orderError);
            _futuresOrdersService.ProcessOrderError(orderError);
            _futuresOrderExecutionService.ProcessFuturesOrderError(orderError);
        }

        private void ProcessAlert(FuturesAlert alert)
        {
            _futuresActivityService.ProcessAlert(alert);
        }

        private void ProcessSending(FuturesSending sending)
        {
            _futuresActivityService.ProcessSending(sending);
            _futuresOrdersService.ProcessSending(sending);
        }

        private void ProcessReject(FuturesReject reject)
        {
            _futuresActivityService.ProcessReject(reject);
            _futuresOrdersService.ProcessReject(reject);
        }

        /// <summary>
        /// Besides the activity and orders services, a pending message also updates the pending
        /// service's own records.
        /// </summary>
        private void ProcessPending(FuturesPending pending)
        {
            _futuresActivityService.ProcessPending(pending);
            _futuresOrdersService.ProcessPending(pending);
            _futuresPendingService.ProcessPending(pending);
        }

        private void ProcessCancelling(FuturesCancelling cancelling)
        {
            _futuresActivityService.ProcessCancelling(cancelling);
            _futuresOrdersService.ProcessCancelling(cancelling);
        }

        /// <summary>
        /// A cancel reject, like a cancel confirmation below, is also reported back to the order
        /// execution service.
        /// </summary>
        private void ProcessRejectCancel(FuturesCancelReject rejectCancel)
        {
            _futuresActivityService.ProcessRejectCancel(rejectCancel);
            _futuresOrdersService.ProcessRejectCancel(rejectCancel);
            _futuresOrderExecutionService.ProcessFuturesCancelReject(rejectCancel);
        }

        private void ProcessCancelled(FuturesCanceled cancelled)
        {
            _futuresActivityService.ProcessCancelled(cancelled);
            _futuresOrdersService.ProcessCancelled(cancelled);
            _futuresOrderExecutionService.ProcessFuturesCanceled(cancelled);
        }

        /// <summary>
        /// A fill updates the trade service's records as well as the activity and orders services.
        /// </summary>
        private void ProcessTrade(FuturesTrade trade)
        {
            _futuresActivityService.ProcessTrade(trade);
            _futuresOrdersService.ProcessTrade(trade);
            _futuresTradeService.ProcessTrade(trade);
        }

        private void ProcessExecutionHistory(FuturesExecutionHistoryResponse executionHistoryResponse)
        {
            // Both branches split the history the same way: pendings, trades, and current position
            // states for the position and exposure services. The orders service gets the whole
            // history, and the activity service gets the list combined by
            // FuturesExecutionHistoryProcessor.
            var executionHistory = executionHistoryResponse.ExecutionHistory;

            // Responses are routed by request id alone. Every new-accounts request id awaiting its
            // reply is remembered, so a response to an older one takes the new-accounts branch too.
            if (!_newAccountsRequestIds.Remove(executionHistoryResponse.RequestId))
            {
                // This branch handles the connection snapshot. For exposure, ProcessHistory clears
                // the existing list before adding records.
                _futuresPendingService.ProcessHistory(executionHistory.Pendings);
                _futuresTradeService.ProcessHistory(executionHistory.Trades);
                _futuresPositionService.ProcessHistory(executionHistory.CurrentPositionStates);
                _futuresExposureService.ProcessHistory(executionHistory.CurrentPositionStates);
                _futuresOrdersService.ProcessHistory(executionHistory);
                _futuresActivityService.ProcessHistory(
                    FuturesExecutionHistoryProcessor.GetCombinedHistory(executionHistory));
                return;
            }

            // This branch handles replies for newly linked accounts. For exposure, the merge only
            // adds or updates records and keeps those of other accounts.
            _futuresPendingService.ProcessNewLinkedAccountsHistory(executionHistory.Pendings);
            _futuresTradeService.ProcessNewLinkedAccountsHistory(executionHistory.Trades);
            _futuresPositionService.ProcessNewLinkedAccountsHistory(executionHistory.CurrentPositionStates);
            _futuresExposureService.ProcessNewLinkedAccountsHistory(executionHistory.CurrentPositionStates);
            _futuresOrdersService.ProcessNewLinkedAccountsHistory(executionHistory);
            _futuresActivityService.ProcessNewLinkedAccountsHistory(
                FuturesExecutionHistoryProcessor.GetCombinedHistory(executionHistory));
        }

        /// <summary>
        /// An empty list returns without sending anything. For example, if one account is newly
        /// linked, the request carries only that account name.
        /// </summary>
        private void ProcessNewLinkedAccounts(System.Collections.Generic.List<string> newAccounts)
        {
            if (newAccounts.Count == 0) return;

            // A fresh id from IdGenerator is stored both in NewAccountsExecutionHistoryRequestId
            // and on the request.
            var request = new FuturesExecutionHistoryRequest
            {
                RequestId = NewAccountsExecutionHistoryRequestId = IdGenerator.GenerateInt(),
                AccountNames = newAccounts,
                FuturesExecutionHistoryRequestType =
                    FuturesExecutionHistoryRequestType.FuturesExecutionHistoryRequestTypeSnapshot
            };
            // The id is recorded before sending so the reply, whenever it arrives, finds it in the
            // set. Remove in ProcessExecutionHistory then consumes the id, so a second reply with
            // the same id takes the full-history branch.
            _newAccountsRequestIds.Add(request.RequestId);

            SendExecutionHistoryRequest(request);
        }

        /// <summary>
        /// Each service drops the records of the given accounts, and the activity service is told
        /// last.
        /// </summary>
        private void ProcessRemovedLinkedAccounts(System.Collections.Generic.List<string> oldAccounts)
        {
            _futuresPendingService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _futuresTradeService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _futuresPositionService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _futuresOrdersService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            // The exposure service also drops its records for removed accounts.
            _futuresExposureService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _futuresActivityService.ProcessRemovedLinkedAccounts(oldAccounts);
        }

        /// <summary>
        /// While disconnected, the request is dropped rather than queued. The next switch to Active
        /// sends a fresh snapshot request.
        /// </summary>
        private void SendExecutionHistoryRequest(FuturesExecutionHistoryRequest executionHistoryRequest)
        {
            if (!IsConnected) return;

            DataClient.SendExecutionHistoryRequest(executionHistoryRequest);
        }

        private void SendSupportedFuturesRoutesRequest()
        {
            if (!IsConnected) return;

            DataClient.SendSupportedFuturesRoutesRequest(new SupportedFuturesRoutesRequest());
        }
    }
}
