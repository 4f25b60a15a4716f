/*
 * Forwards equity historical data requests to the server through the current session, reusing the
 * shared historical request base class.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Equity.Historical
{
    /// <summary>
    /// Both exports resolve to one shared instance, so importers of the interface and of the
    /// concrete type get the same object.
    /// </summary>
    [Export(typeof(IEquityHistoricalRequestsService))]
    [Export(typeof(EquityHistoricalRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityHistoricalRequestsService : HistoricalRequestsServiceBase<EquityHistoricalDataRequest>, IEquityHistoricalRequestsService
    {
        /// <summary>
        /// The base receives this SessionManager, and sending reads it back.
        /// </summary>
        [ImportingConstructor]
        public EquityHistoricalRequestsService(SessionManager sessionManager) : base(sessionManager)
        {
        }

        /// <summary>
        /// The client is looked up from the current session on every send.
        /// </summary>
        protected override void SendRequestToServer(EquityHistoricalDataRequest request)
        {
            // The request goes out unchanged, with no adapter wrapping.
            SessionManager.Session.GetEquityHistoricalDataClient().SendHistoricalRequest(request);
        }
    }
}
