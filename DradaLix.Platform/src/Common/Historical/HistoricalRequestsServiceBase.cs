/*
 * Sends historical data requests only while the stored server state is Connected or
 * ConnectedAndReceiving. The state arrives through ProcessHistoricalConnectionState, and derived
 * classes perform the actual send in SendRequestToServer.
 */
using System.ComponentModel.Composition;

namespace DradaLix.Platform.Common.Historical
{
    using DradaLix.Shared;

    [PartCreationPolicy(CreationPolicy.NonShared)]
    public abstract class HistoricalRequestsServiceBase<THistoricalDataRequest>: IHistoricalRequestsService<THistoricalDataRequest> 
    {
        private ServerState _serverStatus;


        protected HistoricalRequestsServiceBase(SessionManager sessionManager)
        {
            SessionManager = sessionManager;
        }

        /// <summary>
        /// Unlike the market requests service, Sync does not count as available here.
        /// </summary>
        public bool IsAvailable => _serverStatus == ServerState.Connected || _serverStatus == ServerState.ConnectedAndReceiving;

        protected SessionManager SessionManager { get; }

        public void SendRequest(THistoricalDataRequest request)
        {
            // A request made while unavailable is dropped, not queued, and the caller gets no
            // signal that it was skipped.
            if (!IsAvailable) return;
            SendRequestToServer(request);
        }

        protected abstract void SendRequestToServer(THistoricalDataRequest request);

        public void ProcessHistoricalConnectionState(ServerState serverState)
        {
            _serverStatus = serverState;
        }
    }
}
