/*
 * Hooks futures historical data into the shared historical data engine base. The constructor
 * passes the base the requests service, the stock manager, a futures historical data client taken
 * from the session, and that client's Events as the listener. SubscribeToEvents routes each crypto
 * historical data response from the listener to ProcessHistoricalResponse. It returns the
 * subscription inside a CompositeDisposable so it can be released as one unit.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Disposables;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Futures.Historical
{
    [Export(typeof(FuturesHistoricalDataEngine))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesHistoricalDataEngine : HistoricalDataEngineBase<FuturesHistoricalDataClient, CryptoHistoricalDataListener, CryptoHistoricalDataRequest, CryptoHistoricalDataResponse>
    {
        [ImportingConstructor]
        public FuturesHistoricalDataEngine(
            SessionManager sessionManager,
            IFuturesHistoricalRequestsService historicalRequestsService,
            FuturesHistoricalStockManager historicalStockManager)
            : base(historicalRequestsService,
                historicalStockManager,
                sessionManager.Session.GetFuturesHistoricalDataClient(),
                sessionManager.Session.GetFuturesHistoricalDataClient().Events) { }

        #region DataEngine implementation


        /// <summary>
        /// Built with nameof, so renaming the class also changes the engine name it reports.
        /// </summary>
        public override string EngineName => nameof(FuturesHistoricalDataEngine);

        /// <summary>
        /// The listener used here is the Events object that the constructor passed to the base.
        /// </summary>
        protected override IDisposable SubscribeToEvents()
        {
            return new CompositeDisposable
            {
                DataListener.OnCryptoHistoricalDataResponse
                            .Subscribe(ProcessHistoricalResponse)
            };
        }

        #endregion
    }
}
