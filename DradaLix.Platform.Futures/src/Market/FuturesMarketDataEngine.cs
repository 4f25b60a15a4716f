/*
 * Routes live futures market data and server connection changes into the futures stock manager and
 * request service. The constructor takes the market data client and its Events listener from the
 * session and hands both to the base engine. SubscribeToEvents then attaches one handler to each
 * of the listener's print, quote, order book and order book update streams. Each handler passes
 * its message straight to FuturesMarketStockManager, so the engine holds no market state itself.
 * On a server state change the base handling runs first, then the request service is told, and
 * stocks are resubscribed only once the state is Connected.
 */
using DradaLix.Framework.Messages;
using DradaLix.Framework;
using DradaLix.Platform.Models.MarketInformation;
using DradaLix.Platform.Services;
using DradaLix.Shared;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace DradaLix.Platform.Futures.Market
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(FuturesMarketDataEngine))]
    public sealed class FuturesMarketDataEngine :
        BaseTradingDataEngine<FuturesMarketDataClient, CryptoMarketDataListener>
    {
        private readonly FuturesMarketRequestsService _marketRequestsService;
        private readonly FuturesMarketStockManager _futuresMarketStockManager;

        [ImportingConstructor]
        public FuturesMarketDataEngine(SessionManager sessionManager,
                                       FuturesMarketRequestsService marketRequestsService,
                                       FuturesMarketStockManager futuresMarketStockManager)
            : base(
                sessionManager.Session.GetFuturesMarketDataClient(),
                sessionManager.Session.GetFuturesMarketDataClient().Events)
        {
            _marketRequestsService = marketRequestsService;
            _futuresMarketStockManager = futuresMarketStockManager;
        }

        public override string EngineName => "FuturesMarketDataEngine";

        protected override IDisposable SubscribeToEvents()
        {
            // All four subscriptions are bundled, so disposing the returned object detaches every
            // handler at once.
            return new CompositeDisposable(
                DataListener.OnPrint.Subscribe(ProcessCryptoPrint),
                DataListener.OnQuote.Subscribe(ProcessCryptoQuote),
                DataListener.OnOrderBook.Subscribe(ProcessCryptoOrderBook),
                DataListener.OnOrderBookUpdate.Subscribe(ProcessCryptoOrderBookUpdate));
        }

        protected override void ProcessServeStateChanged(ServerState serverState)
        {
            base.ProcessServeStateChanged(serverState);

            // The request service receives every state, including non-connected ones, because this
            // call comes before the early return below.
            _marketRequestsService.ProcessMarketConnectionStatus(serverState);

            if (serverState != ServerState.Connected)
            {
                return;
            }

            // Reached only for Connected, so the stock manager resubscribes its stocks after each
            // connect and never while disconnected.
            _futuresMarketStockManager.ResubscribeStocks();
        }

        private void ProcessCryptoPrint(CryptoPrint cryptoPrint)
        {
            // The exchange is passed as a separate argument, taken from the print itself.
            _futuresMarketStockManager.ProcessCryptoPrint(cryptoPrint, cryptoPrint.Exchange);
        }

        private void ProcessCryptoQuote(CryptoQuote cryptoQuote)
        {
            _futuresMarketStockManager.ProcessCryptoQuote(cryptoQuote, cryptoQuote.Exchange);
        }

        private void ProcessCryptoOrderBook(CryptoOrderBook cryptoOrderBook)
        {
            // Reads the first ask entry, when the order book has any asks, before it
            // reaches the stock manager.
            if (cryptoOrderBook.AskBox.Any())
                Console.WriteLine(cryptoOrderBook.AskBox[0].ToString());
            _futuresMarketStockManager.ProcessCryptoOrderBook(cryptoOrderBook);
        }

        private void ProcessCryptoOrderBookUpdate(CryptoOrderBookUpdate cryptoOrderBookUpdate)
        {
            _futuresMarketStockManager.ProcessCryptoOrderBookUpdate(cryptoOrderBookUpdate);
        }

    }
}
