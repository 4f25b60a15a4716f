/*
 * Historical data engine built on HistoricalDataEngineBase with the injected requests service,
 * stock manager and the session's historical client, but whose responses come from the shared
 * QuoteMedia provider. SubscribeToEvents turns the provider's OnHistoricalDataResponse event into
 * an observable and passes each response to ProcessHistoricalResponse; disposing the returned
 * subscription removes the handler.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;
using DradaLix.Platform.Equity.Historical;

namespace DradaLix.Platform.Equity.QuoteMedia
{
    [Export(typeof(CompositeEquityHistoricalDataEngine))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CompositeEquityHistoricalDataEngine : HistoricalDataEngineBase<EquityHistoricalDataClient, EquityHistoricalDataListener, EquityHistoricalDataRequest, EquityHistoricalDataResponse>
    {
        private readonly B2CQuoteMediaDataProvider _quoteMediaDataProvider;

        /// <summary>
        /// Reports connected only when the QuoteMedia provider is ready and the base engine is also
        /// connected.
        /// </summary>
        public override bool IsConnected => _quoteMediaDataProvider.IsReady && base.IsConnected;


        /// <summary>
        /// The session's historical client is fetched twice, once as the client and once for its
        /// Events, both from sessionManager.Session at construction time.
        /// </summary>
        [ImportingConstructor]
        public CompositeEquityHistoricalDataEngine(SessionManager sessionManager
            , IEquityHistoricalRequestsService  historicalRequestsService
            , EquityHistoricalStockManager      historicalStockManager
            , B2CQuoteMediaDataProvider         quoteMediaDataProvider) : base(historicalRequestsService, historicalStockManager, sessionManager.Session.GetEquityHistoricalDataClient(), sessionManager.Session.GetEquityHistoricalDataClient().Events)
        {
            _quoteMediaDataProvider     = quoteMediaDataProvider;
        }


        public override string EngineName => "CompositeEquityHistoricalDataEngine";

        protected override IDisposable SubscribeToEvents()
        {
            // The query expression is an identity projection over the event arguments.
            return (from x in Observable.FromEventPattern<EquityHistoricalDataResponse>(h => _quoteMediaDataProvider.OnHistoricalDataResponse += h, h => _quoteMediaDataProvider.OnHistoricalDataResponse -= h).Select(x => x.EventArgs) select x).Subscribe(ProcessHistoricalResponse);
        }
    }
}
