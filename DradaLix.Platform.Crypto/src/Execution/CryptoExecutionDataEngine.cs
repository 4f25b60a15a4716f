/*
 * Routes crypto execution traffic into the platform's state services. SubscribeToEvents subscribes
 * to server messages from the data listener and to order and account events raised on the client
 * side. Each handler forwards its message to the services it concerns, usually the activity
 * service first and the orders service next. When the server state becomes Ready, the engine
 * requests the supported routes and the open trades and pending history. A history reply replaces
 * every service's state, unless its request id was issued for newly linked accounts, in which case
 * it is added on top; removed accounts are purged from every service.
 */
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Helpers;
using DradaLix.Platform.Crypto.Interfaces.Execution;
using DradaLix.Platform.Crypto.Management;
using DradaLix.Platform.Crypto.Utility;
using DradaLix.Platform.Services;
using DradaLix.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;

namespace DradaLix.Platform.Crypto.Execution
{
	/// <summary>
	/// The shared creation policy makes the composition container hand out a single engine, so one
	/// set of subscriptions feeds the services.
	/// </summary>
	[Export(typeof(CryptoExecutionDataEngine))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class CryptoExecutionDataEngine : BaseTradingDataEngine<CryptoExecutionDataClient, CryptoExecutionDataListener>
    {
		private readonly ICryptoActivityService _cryptoActivityService;

		private readonly CryptoPositionService _cryptoPositionService;

		private readonly CryptoExposureService _cryptoExposureService;

		private readonly CryptoPendingService _cryptoPendingService;

		private readonly CryptoTradeService _cryptoTradeService;

		private readonly CryptoOrdersService _cryptoOrdersService;

		private readonly CryptoAccountsManagementService _cryptoAccountsManagementService;

		private readonly CryptoOrderExecutionService _cryptoOrderExecutionService;

		/// <summary>
		/// Holds the request id of the latest new-linked-accounts history request.
		/// </summary>
		private int NewAccountsExecutionHistoryRequestId { get; set; } = -123456;

		/// <summary>
		/// Ids of new-linked-accounts history requests still awaiting a reply. Only those ids are
		/// routed to the additive history path; every other response replaces the services' state.
		/// </summary>
		private readonly HashSet<int> _newAccountsRequestIds = new HashSet<int>();

		private readonly CryptoRoutesManager _routesManager;

        /// <summary>
        /// The base class receives the session's execution data client, and that client's Events
        /// serve as the listener whose observables SubscribeToEvents uses.
        /// </summary>
        [ImportingConstructor]
        public CryptoExecutionDataEngine(SessionManager sessionManager,
			CryptoOrderExecutionService cryptoOrderExecutionService,
			ICryptoActivityService cryptoActivityService,
			CryptoPositionService cryptoPositionService,
			CryptoExposureService cryptoExposureService,
			CryptoPendingService cryptoPendingService,
			CryptoTradeService cryptoTradeService,
			CryptoOrdersService cryptoOrdersService,
			CryptoAccountsManagementService cryptoAccountsManagementService,
			CryptoRoutesManager routesManager)
            : base(sessionManager.Session.GetCryptoExecutionDataClient(), sessionManager.Session.GetCryptoExecutionDataClient().Events)
        {
			_cryptoOrderExecutionService = cryptoOrderExecutionService;
			_cryptoActivityService = cryptoActivityService;
			_cryptoPositionService = cryptoPositionService;
			_cryptoExposureService = cryptoExposureService;
			_cryptoPendingService = cryptoPendingService;
			_cryptoTradeService = cryptoTradeService;
			_cryptoOrdersService = cryptoOrdersService;
			_cryptoAccountsManagementService = cryptoAccountsManagementService;
			_routesManager = routesManager;
        }

		public override string EngineName => "CryptoExecutionDataEngine";

		protected override IDisposable SubscribeToEvents()
		{
			// All subscriptions are collected in one CompositeDisposable, so disposing the
			// returned object ends every one of them. ProcessOrderError is subscribed twice, once
			// for errors from the server and once for errors raised by the order execution
			// service, so both sources reach the same three services.
			return new CompositeDisposable(
				DataListener.OnCryptoExecutionHistoryResponse.Subscribe(ProcessExecutionHistory),
				DataListener.OnSupportedCryptoRoutesResponse.Subscribe(ProcessSupportedCryptoRoutesResponse),
				DataListener.OnCryptoSending.Subscribe(ProcessSending),
				DataListener.OnCryptoPending.Subscribe(ProcessPending),
				DataListener.OnCryptoReject.Subscribe(ProcessReject),
				DataListener.OnCryptoTrade.Subscribe(ProcessTrade),
				DataListener.OnCryptoCancelling.Subscribe(ProcessCancelling),
				DataListener.OnCryptoCancelReject.Subscribe(ProcessRejectCancel),
				DataListener.OnCryptoCanceled.Subscribe(ProcessCancelled),
				DataListener.OnCryptoOrderError.Subscribe(ProcessOrderError),
				DataListener.OnCryptoAlert.Subscribe(ProcessAlert),
				DataListener.OnPositionUpdate.Subscribe(ProcessPosition),
				DataListener.OnPositionOpenUpdate.Subscribe(ProcessPositionOpen),
				_cryptoOrderExecutionService.OnNewOrder.Subscribe(ProcessNewOrder),
				_cryptoOrderExecutionService.OnCancelOrder.Subscribe(ProcessNewOrderCancel),
				_cryptoOrderExecutionService.OnOrderError.Subscribe(ProcessOrderError),
				_cryptoAccountsManagementService.OnNewLinkedAccountsObservable.Subscribe(ProcessNewLinkedAccounts),
				_cryptoAccountsManagementService.OnRemovedLinkedAccountsObservable.Subscribe(ProcessRemovedLinkedAccounts));
		}

		protected override void ProcessServeStateChanged(ServerState serverState)
		{
			base.ProcessServeStateChanged(serverState);
			// The execution service is told about every state change, before the Ready check, so
			// it sees losses of connection as well as readiness.
			_cryptoOrderExecutionService.ProcessExecutionConnectionState(serverState);
			if (serverState != ServerState.Ready)
				return;
			// These requests go out only on Ready: first the routes, then the open trades and
			// pending history. The history request sets no RequestId, so its reply takes the
			// replacing path in ProcessExecutionHistory unless that id is one still held in
			// _newAccountsRequestIds.
			SendSupportedCryptoRoutesRequest();
			SendExecutionHistoryRequest(new CryptoExecutionHistoryRequest()
			{
				CryptoExecutionHistoryRequestType = CryptoExecutionHistoryRequestType.OpenTradesAndPending
			});
		}

		private void ProcessSupportedCryptoRoutesResponse(SupportedCryptoRoutesResponse response)
		{
			// DefaultRoutes is sorted in place using its element type's default ordering, so the
			// routes manager receives the response's own list already ordered.
			response.RoutesConfiguration.DefaultRoutes.Sort();
			_routesManager.UpdateCurrentRoutesConfiguration(response.RoutesConfiguration);
		}

		private void ProcessPositionOpen(CryptoPositionOpenUpdate positionOpen)
		{
			_cryptoPositionService.ProcessPositionOpen(positionOpen);
			// The exposure service only updates an existing record for this account and symbol, so
			// it ignores an open update for an unknown pair.
			_cryptoExposureService.ProcessRiskPerSymbolOpen(positionOpen);
		}

		private void ProcessPosition(CryptoPosition position)
		{
			_cryptoActivityService.ProcessPosition(position);
			_cryptoPositionService.ProcessPosition(position);
			// Unlike the open update, a full position creates the exposure record when none exists
			// yet.
			_cryptoExposureService.ProcessExposure(position);
		}

		private void ProcessNewOrder(NewCryptoOrder newOrder)
		{
			_cryptoActivityService.ProcessNewOrder(newOrder);
			_cryptoOrdersService.ProcessNewOrder(newOrder);
		}

		private void ProcessNewOrderCancel(CancelCryptoOrder newOrderCancel)
		{
			_cryptoActivityService.ProcessNewCancelOrder(newOrderCancel);
			_cryptoOrdersService.ProcessNewCancelOrder(newOrderCancel);
		}

		/// <summary>
		/// Besides activity and orders, errors also reach the execution service, as do cancel
		/// rejects and cancels below; the other order events do not reach it.
		/// </summary>
		private void ProcessOrderError(CryptoOrderError orderError)
		{
			_cryptoActivityService.ProcessOrderError(orderError);
			_cryptoOrdersService.ProcessOrderError(orderError);
			_cryptoOrderExecutionService.ProcessCryptoOrderError(orderError);
		}

		private void ProcessAlert(CryptoAlert alert)
		{
			_cryptoActivityService.ProcessAlert(alert);
		}

		private void ProcessSending(CryptoSending sending)
		{
			_cryptoActivityService.ProcessSending(sending);
			_cryptoOrdersService.ProcessSending(sending);
		}

		private void ProcessReject(CryptoReject reject)
		{
			_cryptoActivityService.ProcessReject(reject);
			_cryptoOrdersService.ProcessReject(reject);
		}

		private void ProcessPending(CryptoPending pending)
		{
			_cryptoActivityService.ProcessPending(pending);
			_cryptoOrdersService.ProcessPending(pending);
			_cryptoPendingService.ProcessPending(pending);
		}

		private void ProcessCancelling(CryptoCancelling cancelling)
		{
			_cryptoActivityService.ProcessCancelling(cancelling);
			_cryptoOrdersService.ProcessCancelling(cancelling);
		}

		private void ProcessRejectCancel(CryptoCancelReject rejectCancel)
		{
			_cryptoActivityService.ProcessRejectCancel(rejectCancel);
			_cryptoOrdersService.ProcessRejectCancel(rejectCancel);
			_cryptoOrderExecutionService.ProcessCryptoCancelReject(rejectCancel);
		}

		private void ProcessCancelled(CryptoCanceled cancelled)
		{
			_cryptoActivityService.ProcessCancelled(cancelled);
			_cryptoOrdersService.ProcessCancelled(cancelled);
			_cryptoOrderExecutionService.ProcessCryptoCanceled(cancelled);
		}

		private void ProcessTrade(CryptoTrade trade)
		{
			_cryptoActivityService.ProcessTrade(trade);
			_cryptoOrdersService.ProcessTrade(trade);
			_cryptoTradeService.ProcessTrade(trade);
		}

		private void ProcessExecutionHistory(CryptoExecutionHistoryResponse executionHistoryResponse)
		{
			CryptoExecutionHistory executionHistory = executionHistoryResponse.ExecutionHistory;
			// HashSet.Remove both tests for the id and clears it, so each new-accounts request is
			// matched once. A second reply carrying the same id would take the replacing path.
			if (!_newAccountsRequestIds.Remove(executionHistoryResponse.RequestId))
			{
				// On the replacing path each service reloads from this history. Position states
				// feed both the position and the exposure services, and the activity service
				// receives the combined history built by CryptoExecutionHistoryProcessor.
				this._cryptoPendingService.ProcessHistory(executionHistory.Pendings);
				this._cryptoTradeService.ProcessHistory(executionHistory.Trades);
				this._cryptoPositionService.ProcessHistory(executionHistory.CurrentPositionStates);
				this._cryptoExposureService.ProcessHistory(executionHistory.CurrentPositionStates);
				this._cryptoOrdersService.ProcessHistory(executionHistory);
				this._cryptoActivityService.ProcessHistory(CryptoExecutionHistoryProcessor.GetCombinedHistory(executionHistory));
			}
			else
			{
				// The data is split the same way here but goes to each service's
				// new-linked-accounts method; the exposure service, for one, adds these records
				// without clearing the ones it holds.
				this._cryptoPendingService.ProcessNewLinkedAccountsHistory(executionHistory.Pendings);
				this._cryptoTradeService.ProcessNewLinkedAccountsHistory(executionHistory.Trades);
				this._cryptoPositionService.ProcessNewLinkedAccountsHistory(executionHistory.CurrentPositionStates);
				this._cryptoExposureService.ProcessNewLinkedAccountsHistory(executionHistory.CurrentPositionStates);
				this._cryptoOrdersService.ProcessNewLinkedAccountsHistory(executionHistory);
				this._cryptoActivityService.ProcessNewLinkedAccountsHistory(CryptoExecutionHistoryProcessor.GetCombinedHistory(executionHistory));
			}
		}

		private void ProcessNewLinkedAccounts(List<string> newAccounts)
		{
			// An empty list sends nothing and registers no id.
			if (newAccounts.Count == 0)
				return;
			// One chained assignment writes the generated id to both
			// NewAccountsExecutionHistoryRequestId and the request, and the request names only the
			// new accounts.
			CryptoExecutionHistoryRequest executionHistoryRequest = new CryptoExecutionHistoryRequest()
			{
				RequestId = NewAccountsExecutionHistoryRequestId = IdGenerator.GenerateInt(),
				AccountNames = newAccounts,
				CryptoExecutionHistoryRequestType = CryptoExecutionHistoryRequestType.OpenTradesAndPending
			};
			// The id is registered before sending, so it is already in the set when
			// ProcessExecutionHistory matches the reply.
			_newAccountsRequestIds.Add(executionHistoryRequest.RequestId);

			SendExecutionHistoryRequest(executionHistoryRequest);
		}

		/// <summary>
		/// Every service, the exposure service included, drops the records of the removed accounts.
		/// </summary>
		private void ProcessRemovedLinkedAccounts(List<string> oldAccounts)
		{
			// Services are purged in the same order the history paths fill them, ending with the
			// activity service.
			_cryptoPendingService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
			_cryptoTradeService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
			_cryptoPositionService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
			_cryptoExposureService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
			_cryptoOrdersService.ProcessRemovedLinkedAccountsRecords(oldAccounts);
			_cryptoActivityService.ProcessRemovedLinkedAccounts(oldAccounts);
		}

		private void SendExecutionHistoryRequest(CryptoExecutionHistoryRequest executionHistoryRequest)
		{
			// While disconnected the request is dropped, not queued; the Ready branch of
			// ProcessServeStateChanged sends the full history again once the server reports Ready.
			if (!this.IsConnected)
				return;
			this.DataClient.SendExecutionHistoryRequest(executionHistoryRequest);
		}

		private void SendSupportedCryptoRoutesRequest()
		{
			// This uses the same connection guard as the history request, so a routes request made
			// while disconnected is dropped.
			if (!this.IsConnected)
				return;
			this.DataClient.SendSupportedCryptoRoutesRequest(new SupportedCryptoRoutesRequest());
		}
    }
}
