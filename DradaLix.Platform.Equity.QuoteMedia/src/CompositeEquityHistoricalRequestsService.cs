/*
 * Routes historical data requests to the shared QuoteMedia provider, with availability following
 * its readiness; connection-state notifications are ignored.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Equity.Historical;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.QuoteMedia
{
    [Export(typeof(IEquityHistoricalRequestsService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CompositeEquityHistoricalRequestsService : IEquityHistoricalRequestsService
    {
        private readonly B2CQuoteMediaDataProvider _quoteMediaDataProvider;

        [ImportingConstructor]
        public CompositeEquityHistoricalRequestsService(B2CQuoteMediaDataProvider quoteMediaDataProvider)
        {
            _quoteMediaDataProvider = quoteMediaDataProvider;
        }

        public bool IsAvailable => _quoteMediaDataProvider.IsReady;

        public void SendRequest(EquityHistoricalDataRequest request)
        {
            // If the provider is not ready, it answers with an error response instead of sending.
            _quoteMediaDataProvider.SendHistoricalDataRequest(request);
        }

        /// <summary>
        /// Does nothing; availability is read from IsAvailable instead.
        /// </summary>
        public void ProcessHistoricalConnectionState(ServerState serverState)
        {

        }

        
    }
}
