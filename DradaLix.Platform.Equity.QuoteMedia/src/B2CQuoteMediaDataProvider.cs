/*
 * Holds one UniversalMarketDataProvider at a time, exported as a shared MEF part, recreating it on
 * each Authenticate and re-raising its print, quote, today-info, Level 2 and historical events as
 * its own. Credentials from the last Authenticate are kept so TryAuthenticate and the automatic
 * reconnect can reuse them. Readiness comes from the inner provider's IsReady, and subscription
 * and historical calls check it first: subscribes and unsubscribes are dropped while not ready,
 * and historical requests get an immediate error reply. The _isConnecting and _isStopping flags
 * keep the connection-state handler from starting a reconnect during a connect or stop.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using DradaLix.Framework.Messages;
using DradaLix.QuoteMedia.UniversalDataProvider;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.QuoteMedia
{
    [Export(typeof(B2CQuoteMediaDataProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class B2CQuoteMediaDataProvider
    {
        private readonly B2CQuoteMediaDataProviderConfig _cfg;

        /// <summary>
        /// _isConnecting is set for the whole of Authenticate, including its Stop of the previous
        /// instance, and _isStopping for the whole of Stop; while either is set, an Offline state
        /// change does not trigger a reconnect.
        /// </summary>
        private bool _isConnecting;
        private bool _isStopping;

        /// <summary>
        /// Last credentials passed to Authenticate, reused by TryAuthenticate and by the reconnect
        /// in Provider_ConnectionStateChanged.
        /// </summary>
        private string _storedLogin;
        private string _storedPassword;

        /// <summary>
        /// Null before the first Authenticate and after Stop; replaced by a new instance on each
        /// Authenticate.
        /// </summary>
        private UniversalMarketDataProvider _dataProvider;
        /// <summary>
        /// All three properties read the same inner IsReady and are false while no inner provider
        /// exists.
        /// </summary>
        public bool IsConnected => _dataProvider?.IsReady ?? false;
        public bool IsReady => _dataProvider?.IsReady ?? false;
        public bool IsAuthorized => _dataProvider?.IsReady ?? false;

        /// <summary>
        /// Only Offline or Ready is returned here.
        /// </summary>
        public ServerState ServerState
        {
            get
            {
                if (!IsReady) return ServerState.Offline;
                
                return ServerState.Ready;
            }
        }

        public event EventHandler<ServerState> OnConnectionState;
        public event EventHandler<EquityMarketDataRequestReject> OnMarketDataRequestReject;
        public event EventHandler<EquityHistoricalDataResponse> OnHistoricalDataResponse;


        public event EventHandler<EquityPrint> OnPrint;
        public event EventHandler<EquityQuote> OnQuote;
        public event EventHandler<EquityTodayInfo> OnTodayInfo;
        public event EventHandler<EquityLevelData> OnLevel2;

        public event EventHandler<EquityFullOrderBookCache> OnLevel2Cache;


        [ImportingConstructor]        
        public B2CQuoteMediaDataProvider(B2CQuoteMediaDataProviderConfig cfg)
        {
            _cfg = cfg;
        }


        /// <summary>
        /// Raised by the inner provider. A ready state is forwarded and the method returns;
        /// otherwise, when offline and neither connecting nor stopping, Offline is raised and a new
        /// Authenticate with the stored credentials is started without being awaited.
        /// </summary>
        private void Provider_ConnectionStateChanged(object sender, EventArgs e)
        {
            Console.WriteLine($"QuoteMedia gone {ServerState}");

            if (IsReady)
            {
                OnConnectionState?.Invoke(this, ServerState.Ready);
                return;
            }
            
            if (IsConnected)
            {
                OnConnectionState?.Invoke(this, ServerState.Connected);
                return;
            }

            if (ServerState == ServerState.Offline && !_isConnecting && !_isStopping)
            {
                OnConnectionState?.Invoke(this, ServerState.Offline);
                Authenticate(_storedLogin, _storedPassword);
            }
        }

        /// <summary>
        /// Returns false without connecting when either stored credential is null or empty, which
        /// is the case before any Authenticate call.
        /// </summary>
        public Task<bool> TryAuthenticate()
        {
            if (string.IsNullOrEmpty(_storedLogin) || string.IsNullOrEmpty(_storedPassword))
            {
                return Task.FromResult(false);
            }

            return Authenticate(_storedLogin, _storedPassword);
        }

        /// <summary>
        /// Stops and detaches the previous instance, then creates a new one and attaches its
        /// handlers before Initialize, so state changes and data raised during initialization reach
        /// this object. Returns true on success; failures are logged and rethrown.
        /// </summary>
        public async Task<bool> Authenticate(string login, string password)
        {
            _isConnecting = true;

            Console.WriteLine("Authenticating B2CQuoteMediaDataProvider");

            _storedLogin = login;
            _storedPassword = password;

            Console.WriteLine("Initializing QuoteMedia Provider");
            // _isConnecting is already set here, so a state change raised by the old instance
            // while it shuts down does not start a reconnect.
            await Stop();

            _dataProvider = new UniversalMarketDataProvider();

            SignForQuoteMediaEvents();

            try
            {
                // The username is the login prefixed with the same value used as Wmid and a
                // hyphen.
                await _dataProvider.Initialize(new QuoteMediaConfig
                {
                    Password = password,
                    Username = "1001-" + login,
                    Wmid     = "1001",
                    ServiceUri = _cfg.AuthUrl
                });

            }
            catch (Exception e)
            {
                // On failure _isConnecting is cleared so the automatic reconnect in
                // Provider_ConnectionStateChanged can run again.
                Console.WriteLine(e);
                _isConnecting = false;
                throw;
            }

            

            _isConnecting = false;

            return true;
        }

        /// <summary>
        /// Async void, so callers cannot await it and subscribe errors are only logged. When Level2
        /// is requested, an empty order book cache for the symbol is raised before subscribing; the
        /// second argument is true only when the Level2 flag is absent.
        /// </summary>
        public async void SubscribeStock(string symbol, EquitySubscriptionDataType dataType)
        {
            if (!IsReady)
                return;

            if (dataType.HasFlag(EquitySubscriptionDataType.Level2))
            {
                OnLevel2Cache?.Invoke(this, new EquityFullOrderBookCache(symbol));
            }

            try
            {
                await _dataProvider.SubscribeStock(symbol, !dataType.HasFlag(EquitySubscriptionDataType.Level2));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// All is checked first and passes false; any other value carrying the Level2 flag passes
        /// true; every remaining value sends nothing.
        /// </summary>
        public async void UnsubscribeStock(string symbol, EquitySubscriptionDataType dataType)
        {
            if (!IsReady)
                return;

            if (dataType == EquitySubscriptionDataType.All)
            {
                await _dataProvider.UnsubscribeStock(symbol, false);
            }
            else if(dataType.HasFlag(EquitySubscriptionDataType.Level2))
            {
                await _dataProvider.UnsubscribeStock(symbol, true);
            }
        }

        /// <summary>
        /// Captures the current instance before awaiting its Stop; handlers are detached and the
        /// field cleared only if no Authenticate replaced the instance meanwhile, so a newer
        /// provider is left intact. Exceptions from the inner Stop are logged and not rethrown.
        /// </summary>
        public async Task Stop()
        {
            _isStopping = true;
            Console.WriteLine("Stopping QuoteMedia Provider");

            var provider = _dataProvider;

            try
            {
                if (provider != null)
                {
                    await provider.Stop();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"B2CQuoteMediaDataProvider.Stop() caused exception {e.Message}\r\n{e.StackTrace}");
            }

            if (_dataProvider == provider)
            {
                UnSignFromQuoteMediaEvents();
                _dataProvider = null;
            }

            _isStopping = false;
        }

        /// <summary>
        /// When not ready, an error response with the request's RequestId and an empty bar list is
        /// raised at once through OnHistoricalDataResponse, so listeners still receive an answer.
        /// </summary>
        public void SendHistoricalDataRequest(EquityHistoricalDataRequest historicalDataRequest)
        {
            if (IsReady)
            {
                _dataProvider.SendHistoricalDataRequest(historicalDataRequest);
            }
            else
            {
                OnHistoricalDataResponse?.Invoke(this, new EquityHistoricalDataResponse(historicalDataRequest.RequestId)
                {
                    ResponseCode = EquityHistoricalResponseCode.Error
                    , BarList    = new System.Collections.Generic.List<EquityBar>()
                });
            }
        }
       
        /// <summary>
        /// Must detach exactly the handlers attached in SignForQuoteMediaEvents; a handler left
        /// attached would keep the old instance raising events through this object.
        /// </summary>
        private void UnSignFromQuoteMediaEvents()
        {
            if (_dataProvider == null) return;
            
            _dataProvider.AuthorizationFailed -= Provider_AuthorizationFailed;
            _dataProvider.ConnectionStateChanged -= Provider_ConnectionStateChanged;
            _dataProvider.OnHistoricalDataResponse -= Provider_OnHistoricalDataResponse;
            _dataProvider.OnPrint -= Provider_OnPrint;
            _dataProvider.OnQuote -= Provider_OnQuote;
            _dataProvider.OnTodayInfo -= Provider_OnTodayInfo;
            _dataProvider.OnFullOrderBookCache -= Provider_OnFullOrderBookCache;
            _dataProvider.OnLevelDataUpdate -= Provider_OnLevel2;
        }

        private void SignForQuoteMediaEvents()
        {
            if (_dataProvider == null) return;
            
            _dataProvider.AuthorizationFailed += Provider_AuthorizationFailed;
            _dataProvider.ConnectionStateChanged += Provider_ConnectionStateChanged;
            _dataProvider.OnHistoricalDataResponse += Provider_OnHistoricalDataResponse;
            _dataProvider.OnPrint += Provider_OnPrint;
            _dataProvider.OnQuote += Provider_OnQuote;
            _dataProvider.OnTodayInfo += Provider_OnTodayInfo;
            _dataProvider.OnFullOrderBookCache += Provider_OnFullOrderBookCache;
            _dataProvider.OnLevelDataUpdate += Provider_OnLevel2;
        }

        private void Provider_AuthorizationFailed(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// These handlers forward the inner provider's events unchanged, with this object as
        /// sender.
        /// </summary>
        private void Provider_OnLevel2(object sender, EquityLevelData e)
        {
            OnLevel2?.Invoke(this, e);
        }

        private void Provider_OnFullOrderBookCache(object sender, EquityFullOrderBookCache e)
        {
            OnLevel2Cache?.Invoke(this, e);
        }

        /// <summary>
        /// Replaces sentinel values before forwarding: a Volume of long.MinValue becomes 0, NaN
        /// High, Open or Low become 0, and a DateTime.MinValue Time becomes today's date. The
        /// incoming object is modified in place.
        /// </summary>
        private void Provider_OnTodayInfo(object sender, EquityTodayInfo e)
        {
            if (e.Volume == long.MinValue)
                e.Volume = 0;

            if (double.IsNaN(e.High))
                e.High = 0;

            if (double.IsNaN(e.Open))
                e.Open = 0;

            if (double.IsNaN(e.Low))
                e.Low = 0;

            if (e.Time == DateTime.MinValue)
                e.Time = DateTime.Today;

            OnTodayInfo?.Invoke(this, e);
        }


        private void Provider_OnQuote(object sender, EquityQuote e)
        {
            OnQuote?.Invoke(this, e);
        }

        private void Provider_OnPrint(object sender, EquityPrint e)
        {
            OnPrint?.Invoke(this, e);
        }

        private void Provider_OnHistoricalDataResponse(object sender, EquityHistoricalDataResponse e)
        {
            OnHistoricalDataResponse?.Invoke(this, e);
        }

    }
}
