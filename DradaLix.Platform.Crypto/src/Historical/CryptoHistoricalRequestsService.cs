/*
 * Sends crypto historical requests for the shared requests service base, which receives the
 * session manager and decides when SendRequestToServer is called.
 */
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using System.ComponentModel.Composition;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Crypto.Historical
{
    [Export(typeof(ICryptoHistoricalRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoHistoricalRequestsService
        : HistoricalRequestsServiceBase<CryptoHistoricalDataRequest>, ICryptoHistoricalRequestsService
    {
        [ImportingConstructor]
        public CryptoHistoricalRequestsService(SessionManager sessionManager) : base(sessionManager)
        {

        }

        /// <summary>
        /// The client is looked up on the session at every send and not kept in a field, so each
        /// request uses whatever session the manager holds at that moment.
        /// </summary>
        protected override void SendRequestToServer(CryptoHistoricalDataRequest request)
        {
            SessionManager.Session.GetCryptoHistoricalDataClient().SendCryptoHistoricalRequest(request);
        }
    }
}
