/*
 * Forwards live crypto market data from the session's crypto market data client to the stock
 * manager, and reacts to changes in the server connection. The constructor hands the client, and
 * the client's Events as the listener, to the base engine. SubscribeToEvents connects four
 * listener streams (prints, quotes, full order books and order book updates) to private handlers,
 * and each handler passes its message straight to CryptoMarketStockManager. On a server state
 * change, the base engine runs first and the requests service is told next; stocks are
 * resubscribed only once the state is Connected. MEF exports the class as a shared part, so a
 * container creates a single instance.
 */
using System.ComponentModel.Composition;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Services;
using DradaLix.Platform.Utils;
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using DradaLix.Shared;
using ILog = DradaLix.Shared.Logger.Log;

namespace DradaLix.Platform.Crypto.Market
{
    //--------------------------------------------------------------------------
    [Export(typeof(CryptoMarketDataEngine))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public sealed class CryptoMarketDataEngine :
        BaseTradingDataEngine<CryptoMarketDataClient, CryptoMarketDataListener>
    {
        /// <summary>
        /// Told about every server state change so that market requests can follow the connection
        /// status.
        /// </summary>
        private readonly CryptoMarketRequestsService _marketRequestsService;
        private readonly CryptoMarketStockManager _cryptoMarketStockManager;

        /// <summary>
        /// MEF supplies all three dependencies. Both base arguments come from the same session's
        /// crypto market data client, one being the client and the other its Events stream.
        /// </summary>
        [ImportingConstructor]
        public CryptoMarketDataEngine(SessionManager sessionManager, CryptoMarketRequestsService marketRequestsService,
            CryptoMarketStockManager cryptoMarketStockManager)
            : base(sessionManager.Session.GetCryptoMarketDataClient(),
                sessionManager.Session.GetCryptoMarketDataClient().Events)
        {
            _marketRequestsService = marketRequestsService;
            _cryptoMarketStockManager = cryptoMarketStockManager;
        }

        //------------------------------------------------------------------------------
        public override string EngineName
        {
            get { return "CryptoMarketDataEngine"; }
        }

        //------------------------------------------------------------------------------
        protected override IDisposable SubscribeToEvents()
        {
            // Wrapping the four subscriptions in one CompositeDisposable lets the base engine end
            // all of them with a single Dispose.
            return new CompositeDisposable(
                DataListener.OnPrint.Subscribe(ProcessCryptoPrint),
                DataListener.OnQuote.Subscribe(ProcessCryptoQuote),
                DataListener.OnOrderBook.Subscribe(ProcessCryptoOrderBook),
                DataListener.OnOrderBookUpdate.Subscribe(ProcessCryptoOrderBookUpdate));
        }

        //------------------------------------------------------------------------------
        protected override void ProcessServeStateChanged(ServerState serverState)
        {
            // The base handling runs before the requests service and the stock manager see the new
            // state.
            base.ProcessServeStateChanged(serverState);

            _marketRequestsService.ProcessMarketConnectionStatus(serverState);

            // Every state other than Connected is only reported, and no resubscription happens.
            if (serverState != ServerState.Connected)
                return;

            // After a connection is made, the stock manager resubscribes the stocks it holds.
            _cryptoMarketStockManager.ResubscribeStocks();
        }

        //--------------------------------------------------------------------------
        private void ProcessCryptoPrint(CryptoPrint cryptoPrint)
        {
            // The exchange is read from the print itself and passed as its own argument. Quotes do
            // the same.
            _cryptoMarketStockManager.ProcessCryptoPrint(cryptoPrint, cryptoPrint.Exchange);
        }

        //--------------------------------------------------------------------------
        private void ProcessCryptoQuote(CryptoQuote cryptoQuote)
        {
            _cryptoMarketStockManager.ProcessCryptoQuote(cryptoQuote, cryptoQuote.Exchange);
        }

        private void ProcessCryptoOrderBook(CryptoOrderBook cryptoOrderBook)
        {
            // Order books and their updates are forwarded without a separate exchange argument,
            // unlike prints and quotes.
            _cryptoMarketStockManager.ProcessCryptoOrderBook(cryptoOrderBook);
        }

        private void ProcessCryptoOrderBookUpdate(CryptoOrderBookUpdate cryptoOrderBookUpdate)
        {
            _cryptoMarketStockManager.ProcessCryptoOrderBookUpdate(cryptoOrderBookUpdate);
        }
    }
}
