/*
 * Base engine that ties a historical request service and a historical stock manager to a data
 * client and listener. Responses passed to ProcessHistoricalResponse go straight to the stock
 * manager. A server state change goes first to the base engine, then to the request service, which
 * uses it to decide whether sends are allowed. Only on ConnectedAndReceiving does the manager
 * resend its requests. The NonShared creation policy makes MEF build a separate instance for each
 * import.
 */
using System.ComponentModel.Composition;

namespace DradaLix.Platform.Common.Historical
{
    using DradaLix.Framework;
    using DradaLix.Platform.Services;
    using DradaLix.Platform.Shared;
    using DradaLix.Platform.Shared.Services;
    using DradaLix.Shared;

    [PartCreationPolicy(CreationPolicy.NonShared)]
    public abstract class HistoricalDataEngineBase<TDataClient, TDataListener, TRequest, TResponse> : BaseTradingDataEngine<TDataClient, TDataListener>
            where TDataClient : BaseDataClient
            where TDataListener : BaseDataListener
    {
        private readonly IHistoricalRequestsService<TRequest> _historicalRequestsService;
        private readonly HistoricalStockManagerBase<TRequest, TResponse> _historicalStockManager;

        protected HistoricalDataEngineBase(
            IHistoricalRequestsService<TRequest> historicalRequestsService,
            HistoricalStockManagerBase<TRequest, TResponse> historicalStockManager,
            TDataClient dataClient,
            TDataListener dataListener) : base(dataClient, dataListener)
        {
            _historicalRequestsService = historicalRequestsService;
            _historicalStockManager = historicalStockManager;
        }

        /// <summary>
        /// Forwards every response regardless of the current server state.
        /// </summary>
        protected void ProcessHistoricalResponse(TResponse response)
        {
            _historicalStockManager.ProcessHistoricalDataResponse(response);
        }

        protected override void ProcessServeStateChanged(ServerState serverState)
        {
            base.ProcessServeStateChanged(serverState);
            // The request service is updated before ResendRequests runs, so resends routed through
            // it are checked against the new state rather than the old one.
            _historicalRequestsService.ProcessHistoricalConnectionState(serverState);
            // Every other state stops here. For example, Connected already makes the request
            // service available, but nothing is resent until ConnectedAndReceiving arrives.
            if (serverState != ServerState.ConnectedAndReceiving)
            {
                return;
            }
            _historicalStockManager.ResendRequests();
        }
    }
}
