/*
 * Sends futures crypto historical data requests to the server. The shared base class is given the
 * session manager, and SendRequestToServer forwards each request it receives to the session's
 * futures historical data client.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Futures.Historical
{
    [Export(typeof(IFuturesHistoricalRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesHistoricalRequestsService : HistoricalRequestsServiceBase<CryptoHistoricalDataRequest>, IFuturesHistoricalRequestsService
    {
        [ImportingConstructor]
        public FuturesHistoricalRequestsService(SessionManager sessionManager)
            : base(sessionManager) { }

        #region HistoricalRequestsServiceBase implementation

        protected override void SendRequestToServer(CryptoHistoricalDataRequest request)
        {
            // Reads SessionManager.Session on every call instead of keeping a client, so the
            // session current at send time is used.
            SessionManager.Session.GetFuturesHistoricalDataClient().SendFuturesHistoricalRequest(request);
        }

        #endregion
    }
}
