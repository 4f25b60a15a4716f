/*
 * Routes equity execution events to the services that keep orders, activity, positions, risk per
 * symbol, exposure, pendings, trades and locate orders. Events come from two sources, the
 * execution data listener and the order execution service, and each handler forwards one message
 * to a fixed set of services in a fixed order. On login it requests the supported routes and a
 * full execution history. When the user gains linked accounts, it asks for their history alone and
 * remembers the request id, so ProcessExecutionHistory can merge that reply instead of replacing
 * everything. Removing linked accounts needs no server request.
 */
using System;
using System.Reactive.Disposables;
using System.ComponentModel.Composition;
using DradaLix.Framework;
using DradaLix.Framework.DataListeners;
using DradaLix.Framework.Messages;
using DradaLix.Framework.Messages.ExecutionData;
using DradaLix.Platform.Equity.Helpers;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Utility;
using DradaLix.Platform.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Execution
{
    /// <summary>
    /// NonShared gives each importer its own engine and subscriptions; the trade and risk per
    /// symbol services it receives are shared exports, so every engine writes into the same
    /// records.
    /// </summary>
    [Export(typeof(ExecutionDataEngine))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ExecutionDataEngine : BaseTradingDataEngine<EquityExecutionDataClient, EquityExecutionDataListener>
    {
        private readonly IEquityActivityService _activityService;
        private readonly EquityPositionService _positionService;
        private readonly EquityExposureService _exposureService;
        private readonly EquityRiskPerSymbolService _riskPerSymbolService;
        private readonly EquityPendingService _pendingService;
        private readonly EquityTradeService _tradeService;
        private readonly EquityOrdersService _ordersService;
        private readonly LocateOrdersService _locateOrdersService;
        private readonly AccountsManagementService _accountsManagementService;
        private readonly SessionManager _sessionManager;
        private readonly EquityOrderExecutionService _orderExecutionService;
        private readonly RoutesManager _routesManager;
        /// <summary>
        /// Holds the id of the latest new-accounts history request. The starting value only
        /// stands for "no such request yet".
        /// </summary>
        private int NewAccountsExecutionHistoryRequestId { get; set; } = -123456;
        /// <summary>
        /// Ids of new-accounts history requests still awaiting a reply, so ProcessExecutionHistory
        /// can tell a partial response from a full one.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<int> _newAccountsRequestIds = new System.Collections.Generic.HashSet<int>();

        /// <summary>
        /// The base receives the equity execution data client and its Events from the session; the
        /// send methods below fetch the client from the session again on each call rather than
        /// reusing this one.
        /// </summary>
        [ImportingConstructor]
        public ExecutionDataEngine(SessionManager sessionManager, EquityOrderExecutionService orderExecutionService, RoutesManager routesManager, IEquityActivityService activityService, EquityPositionService positionService, EquityExposureService exposureService, EquityRiskPerSymbolService riskPerSymbolService, EquityPendingService pendingService, EquityTradeService tradeService, EquityOrdersService ordersService, LocateOrdersService locateOrdersService, AccountsManagementService accountsManagementService)
            :
        base(sessionManager.Session.GetEquityExecutionDataClient(), sessionManager.Session.GetEquityExecutionDataClient().Events)
        {
            _sessionManager = sessionManager;
            _orderExecutionService = orderExecutionService;
            _routesManager = routesManager;
            _activityService = activityService;
            _positionService = positionService;
            _exposureService = exposureService;
            _riskPerSymbolService = riskPerSymbolService;
            _pendingService = pendingService;
            _tradeService = tradeService;
            _ordersService = ordersService;
            _locateOrdersService = locateOrdersService;
            _accountsManagementService = accountsManagementService;
        }

        public override string EngineName => "ExecutionDataEngine";

        protected override IDisposable SubscribeToEvents()
        {
            // One CompositeDisposable holds every subscription, so disposing what this returns
            // stops all handlers together. Order errors arrive from both the listener and the
            // order execution service and reach the same ProcessOrderError.
            return new CompositeDisposable(DataListener.OnExecutionHistoryResponse.Subscribe(ProcessExecutionHistory),
                DataListener.OnSupportedRoutesResponse.Subscribe(ProcessSupportedRoutesResponse),
                DataListener.OnSending.Subscribe(ProcessSending),
                DataListener.OnPending.Subscribe(ProcessPending),
                DataListener.OnReject.Subscribe(ProcessReject),
                DataListener.OnTrade.Subscribe(ProcessTrade),
                DataListener.OnCancelling.Subscribe(ProcessCancelling),
                DataListener.OnCancelReject.Subscribe(ProcessRejectCancel),
                DataListener.OnCanceled.Subscribe(ProcessCancelled),
                DataListener.OnOrderError.Subscribe(ProcessOrderError),
                DataListener.OnAlert.Subscribe(ProcessAlert),
                DataListener.OnPositionUpdate.Subscribe(ProcessPosition),
                DataListener.OnPositionOpenUpdate.Subscribe(ProcessPositionOpen),
                DataListener.OnLocateOrder.Subscribe(ProcessLocateOrder),
                DataListener.OnLocateOrderError.Subscribe(ProcessLocateOrderError),
                DataListener.OnReplaced.Subscribe(ProcessReplaced),
                DataListener.OnReplacement.Subscribe(ProcessReplacement),
                DataListener.OnReplaceReject.Subscribe(ProcessReplaceReject),
                _orderExecutionService.OnNewOrder.Subscribe(ProcessNewOrder),
                _orderExecutionService.OnCancelOrder.Subscribe(ProcessNewOrderCancel),
                _orderExecutionService.OnOrderError.Subscribe(ProcessOrderError),
                _orderExecutionService.OnReplaceOrder.Subscribe(ProcessReplaceOrder),
                _accountsManagementService.CurrentUserNewLinkedAccounts.Subscribe(ProcessNewLinkedAccounts),
                _accountsManagementService.CurrentUserRemovedLinkedAccounts.Subscribe(ProcessRemovedLinkedAccounts)
            );
        }

        protected override void ProcessServeStateChanged(ServerState serverState)
        {
            base.ProcessServeStateChanged(serverState);
            // The order execution service hears every state change, but the requests below go out
            // only on LoggedIn, so each new login reloads routes and history.
            _orderExecutionService.ProcessExecutionConnectionState(serverState);
            if (serverState != ServerState.LoggedIn)
                return;
            SendSupportedRoutesRequest();
            
            // This request sets no RequestId, so its reply takes the full-replace branch in
            // ProcessExecutionHistory unless its id matches an outstanding new-accounts id.
            SendExecutionHistoryRequest(new EquityExecutionHistoryRequest(){ExecutionHistoryRequestType = EquityExecutionHistoryRequestType.ManuallyOrders});
        }
        private void ProcessSupportedRoutesResponse(SupportedRoutesResponse response)
        {
            // DefaultRoutes is sorted in place with the default comparer before the routes manager
            // receives the configuration.
            response.RoutesConfiguration.DefaultRoutes.Sort();
            _routesManager.UpdateCurrentRoutesConfiguration(response.RoutesConfiguration);
        }
        private void ProcessPositionOpen(EquityPositionOpenUpdate positionOpen)
        {
            // Unlike ProcessPosition, an open update skips the activity service, and the risk per
            // symbol service ignores it while it holds no record for that account and symbol.
            _positionService.ProcessPositionOpen(positionOpen);
            _riskPerSymbolService.ProcessRiskPerSymbolOpen(positionOpen);
            _exposureService.ProcessRiskPerSymbolOpen(positionOpen);
        }
        private void ProcessPosition(EquityPosition position)
        {
            // Every position update reaches these four services in this order; the risk per symbol
            // service creates a record on the first update for an account and symbol and changes
            // it on later ones.
            _activityService.ProcessPosition(position);
            _positionService.ProcessPosition(position);
            _riskPerSymbolService.ProcessRiskPerSymbol(position);
            _exposureService.ProcessExposure(position);
        }

        private void ProcessNewOrder(NewEquityOrder newOrder)
        {
            // New, cancel and replace requests come from the order execution service, not from
            // server events, and feed only the activity and orders services.
            _activityService.ProcessNewOrder(newOrder);
            _ordersService.ProcessNewOrder(newOrder);
        }
        private void ProcessNewOrderCancel(CancelEquityOrder newOrderCancel)
        {
            _activityService.ProcessNewCancelOrder(newOrderCancel);
            _ordersService.ProcessNewCancelOrder(newOrderCancel);
        }
        private void ProcessReplaceOrder(EquityReplaceOrder replaceOrder)
        {
            _activityService.ProcessReplace(replaceOrder);
            _ordersService.ProcessReplace(replaceOrder);
        }
        private void ProcessOrderError(EquityOrderError orderError)
        {
            // The order execution service is told first, then the record services; this handler
            // serves errors from both event sources.
            _orderExecutionService.ProcessOrderError(orderError);
            _activityService.ProcessOrderError(orderError);
            _ordersService.ProcessOrderError(orderError);
        }
        private void ProcessAlert(EquityAlert alert)
        {
            _activityService.ProcessAlert(alert);
        }
        private void ProcessSending(EquitySending sending)
        {
            _activityService.ProcessSending(sending);
            _ordersService.ProcessSending(sending);
        }
        private void ProcessReject(EquityReject reject)
        {
            _activityService.ProcessReject(reject);
            _ordersService.ProcessReject(reject);
        }
        private void ProcessPending(EquityPending pending)
        {
            _activityService.ProcessPending(pending);
            _ordersService.ProcessPending(pending);
            // Pending is the only order event also given to the pending service.
            _pendingService.ProcessPending(pending);
        }
        private void ProcessCancelling(EquityCancelling cancelling)
        {
            _activityService.ProcessCancelling(cancelling);
            _ordersService.ProcessCancelling(cancelling);
        }
        private void ProcessReplacement(EquityReplacement replacement)
        {
            _activityService.ProcessReplacement(replacement);
            _ordersService.ProcessReplacement(replacement);
        }
        private void ProcessRejectCancel(EquityCancelReject rejectCancel)
        {
            // For cancel rejects, replace rejects, cancels and replaces, the order execution
            // service is told ahead of the activity and orders services.
            _orderExecutionService.ProcessCancelReject(rejectCancel);
            _activityService.ProcessRejectCancel(rejectCancel);
            _ordersService.ProcessRejectCancel(rejectCancel);
        }
        private void ProcessReplaceReject(EquityReplaceReject replaceReject)
        {
            _orderExecutionService.ProcessReplaceReject(replaceReject);
            _activityService.ProcessReplaceReject(replaceReject);
            _ordersService.ProcessReplaceReject(replaceReject);
        }
        private void ProcessCancelled(EquityCanceled cancelled)
        {
            _orderExecutionService.ProcessCanceled(cancelled);
            _activityService.ProcessCancelled(cancelled);
            _ordersService.ProcessCancelled(cancelled);
        }
        private void ProcessReplaced(EquityReplaced replaced)
        {
            _orderExecutionService.ProcessReplaced(replaced);
            _activityService.ProcessReplaced(replaced);
            _ordersService.ProcessReplaced(replaced);
        }
        private void ProcessTrade(EquityTrade trade)
        {
            _activityService.ProcessTrade(trade);
            _ordersService.ProcessTrade(trade);
            // The trade service appends a new record for each trade, so a trade delivered twice
            // appears twice in its list.
            _tradeService.ProcessTrade(trade);
        }
        private void ProcessLocateOrder(LocateOrder locateOrder)
        {
            _locateOrdersService.ProcessLocateOrder(locateOrder);
        }
        private void ProcessLocateOrderError(LocateOrderError locateOrderError)
        {
        }
        private void ProcessExecutionHistory(EquityExecutionHistoryResponse executionHistoryResponse)
        {
            EquityExecutionHistory executionHistory = executionHistoryResponse.ExecutionHistory;
            // Only a response matching an outstanding new-accounts request id is merged. Any other
            // id is treated as a full history that replaces the services' lists.
            if (_newAccountsRequestIds.Remove(executionHistoryResponse.RequestId))
            {
                // Remove both tests and consumes the id, so a second reply with the same id takes
                // the full-replace branch. Example: with id 42 outstanding, reply 42 merges and
                // leaves the set empty; another reply 42 then clears and rebuilds every list.
                _pendingService.ProcessNewLinkedAccountsHistory(executionHistory.Pendings);
                _tradeService.ProcessNewLinkedAccountsHistory(executionHistory.Trades);
                _positionService.ProcessNewLinkedAccountsHistory(executionHistory.CurrentPositionStates);
                _riskPerSymbolService.ProcessNewLinkedAccountsHistory(executionHistory.CurrentPositionStates);
                _exposureService.ProcessNewLinkedAccountsHistory(executionHistory.CurrentPositionStates);
                _ordersService.ProcessNewLinkedAccountsHistory(executionHistory);
                // The activity service gets the whole response passed through
                // ExecutionHistoryProcessor.GetCombinedHistory, not the separate lists the other
                // services receive.
                _activityService.ProcessNewLinkedAccountsHistory(ExecutionHistoryProcessor.GetCombinedHistory(executionHistory));
            }
            else
            {
                // CurrentPositionStates feeds the position, risk per symbol and exposure services
                // alike; the trade and risk per symbol services clear their records before
                // rebuilding.
                _pendingService.ProcessHistory(executionHistory.Pendings);
                _tradeService.ProcessHistory(executionHistory.Trades);
                _positionService.ProcessHistory(executionHistory.CurrentPositionStates);
                _riskPerSymbolService.ProcessHistory(executionHistory.CurrentPositionStates);
                _exposureService.ProcessHistory(executionHistory.CurrentPositionStates);
                _ordersService.ProcessHistory(executionHistory);
                _activityService.ProcessHistory(ExecutionHistoryProcessor.GetCombinedHistory(executionHistory));
            }
        }
        private void ProcessNewLinkedAccounts(System.Collections.Generic.List<string> newAccounts)
        {
            // An empty list sends nothing and registers no id.
            if (newAccounts.Count == 0)
                return;
            // The chained assignment stores the same generated id in
            // NewAccountsExecutionHistoryRequestId and in the request, which asks only for the new
            // account names.
            var request = new EquityExecutionHistoryRequest { RequestId = NewAccountsExecutionHistoryRequestId = IdGenerator.GenerateInt(), AccountNames = newAccounts, ExecutionHistoryRequestType = EquityExecutionHistoryRequestType.ManuallyOrders };
            // The id is registered before sending so the reply can be recognised; it stays
            // registered even when the send is skipped while disconnected.
            _newAccountsRequestIds.Add(request.RequestId);
            SendExecutionHistoryRequest(request);
        }
        /// <summary>
        /// Every service, the risk per symbol and exposure services included, drops the records of
        /// the removed accounts.
        /// </summary>
        private void ProcessRemovedLinkedAccounts(System.Collections.Generic.List<string> oldAccounts)
        {
            // Removal sends no request; the account names go straight to each service, in the same
            // order used for history.
            _pendingService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _tradeService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _positionService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _riskPerSymbolService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _exposureService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _ordersService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
            _activityService.ProcessRemovedLinkedAccounts(oldAccounts);
        }
        private void SendExecutionHistoryRequest(EquityExecutionHistoryRequest executionHistoryRequest)
        {
            // Requests made while disconnected are dropped, not queued; the next LoggedIn state
            // sends a fresh full history request.
            if (!IsConnected)
                return;
			// The client is looked up from the current session on each send.
			_sessionManager.Session.GetEquityExecutionDataClient().SendExecutionHistoryRequest(executionHistoryRequest);
        }
        private void SendSupportedRoutesRequest()
        {
            // Same guard as for history requests; routes are requested again on the next LoggedIn
            // state.
            if (!IsConnected)
                return;

            _sessionManager.Session.GetEquityExecutionDataClient().SendSupportedRoutesRequest(new SupportedRoutesRequest());
        }
    }
}
