/*
 * Equity variant of the common historical data engine, exported as one shared MEF instance. The
 * constructor takes the equity historical data client from the session and passes it, its Events
 * and the request and stock services to the base. Each response from the listener is forwarded to
 * the base's ProcessHistoricalResponse.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Equity.Historical
{
    [Export(typeof(EquityHistoricalDataEngine))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class EquityHistoricalDataEngine : HistoricalDataEngineBase<EquityHistoricalDataClient, EquityHistoricalDataListener, EquityHistoricalDataRequest, EquityHistoricalDataResponse>
    {
        [ImportingConstructor]
        public EquityHistoricalDataEngine(SessionManager sessionManager, IEquityHistoricalRequestsService equityHistoricalRequestsService,
                                          EquityHistoricalStockManager equityHistoricalStockManager) :
            base(equityHistoricalRequestsService, equityHistoricalStockManager, sessionManager.Session.GetEquityHistoricalDataClient(),
                 sessionManager.Session.GetEquityHistoricalDataClient().Events)
        {
        }

        public override string EngineName => "EquityHistoricalDataEngine";

        /// <summary>
        /// Disposing the returned CompositeDisposable ends the response subscription. More
        /// subscriptions can be added to the same composite.
        /// </summary>
        protected override IDisposable SubscribeToEvents()
        {
            return new CompositeDisposable(
                DataListener.OnHistoricalDataResponse.Subscribe(ProcessHistoricalResponse)
                );
        }
    }
}
