/*
 * Connects the session's crypto historical data client to the shared historical data engine base.
 * The constructor passes the base the requests service, the stock manager, the client, and the
 * client's Events as the listener. The client is fetched from the session twice. SubscribeToEvents
 * then feeds each crypto historical response from that listener into ProcessHistoricalResponse.
 */
using System;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using System.Reactive.Disposables;
using DradaLix.Platform.Management;
using System.ComponentModel.Composition;
using DradaLix.Platform.Common.Historical;

namespace DradaLix.Platform.Crypto.Historical
{
    /// <summary>
    /// A shared creation policy means the container supplies one engine instance to every importer.
    /// </summary>
    [Export(typeof(CryptoHistoricalDataEngine))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class CryptoHistoricalDataEngine : HistoricalDataEngineBase<
            CryptoHistoricalDataClient,
            CryptoHistoricalDataListener,
            CryptoHistoricalDataRequest,
            CryptoHistoricalDataResponse
        >
    {
        [ImportingConstructor]
        public CryptoHistoricalDataEngine(
                SessionManager sessionManager, 
                ICryptoHistoricalRequestsService historicalRequestsService,
                CryptoHistoricalStockManager historicalStockManager
            ) : base(
                historicalRequestsService, 
                historicalStockManager, 
                sessionManager.Session.GetCryptoHistoricalDataClient(),
                sessionManager.Session.GetCryptoHistoricalDataClient().Events
            )
        {
        }

        public override string EngineName => "CryptoHistoricalDataEngine";

        /// <summary>
        /// The single subscription is wrapped in a CompositeDisposable, so disposing the returned
        /// object stops responses from reaching ProcessHistoricalResponse.
        /// </summary>
        protected override IDisposable SubscribeToEvents()
        {
            var subscriptions = new CompositeDisposable
                {
                    DataListener.OnCryptoHistoricalDataResponse.Subscribe(ProcessHistoricalResponse)
                };

            return subscriptions;
        }
    }
}
