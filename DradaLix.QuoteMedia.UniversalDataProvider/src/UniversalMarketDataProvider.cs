/*
 * Connects to the market data service and republishes its data as framework events. Initialize
 * posts the credentials for a session id, then reads the user's products to detect a trial
 * account. It then creates the stream, binds its handlers and opens it with a retry. When the
 * stream reaches READY the level-1 and level-2 subscriptions are initialized, and when it reaches
 * CLOSED the handlers are detached and the subscriptions stopped. Stream messages are routed by
 * type to those subscriptions, whose events are re-raised here. Historical candles come from a
 * separate REST call, converted to US Eastern time, and both subscribing and history requests
 * require the stream to be ready.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using DradaLix.Framework.Messages;
using DradaLix.QuoteMedia.UniversalDataProvider.Candles;
using DradaLix.QuoteMedia.UniversalDataProvider.Extensions;
using DradaLix.QuoteMedia.UniversalDataProvider.Level1;
using DradaLix.QuoteMedia.UniversalDataProvider.Level2;
using DradaLix.Shared;
using Newtonsoft.Json;
using QuoteMedia.Streamer.Client;
using QuoteMedia.Streamer.Client.Auth;
using QuoteMedia.Streamer.Message.Control;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider
{
    public class UniversalMarketDataProvider : IDisposable
    {
        /// <summary>
        /// Tried in order. The first name is an IANA id and the second a Windows id, so one of them
        /// can resolve on either platform.
        /// </summary>
        private static readonly List <string> _timeZoneNames = new List<string> { "America/New_York", "Eastern Standard Time", "US Eastern Time" };
        /// <summary>
        /// Assigned once by the static constructor.
        /// </summary>
        public static readonly TimeZoneInfo TimeZoneInfo;
        private const string RestApiAuthPath = "/auth/p/authenticate/v0";
        private const string RestApiChartPath = "/data/getEnhancedChartData.json";
        private const string RestApiSessionUrl = "/auth/v0/session";
        private const string StreamingPath = "/cache/stream/v1";
        /// <summary>
        /// Ends with '?' because GetUserSubscriptions appends its query parameters directly.
        /// </summary>
        private const string RestApiUserSubscriptions = "/ums/account/getUserProducts?";
        private const int DelayBeforeReconnectMs = 3000;

        /// <summary>
        /// Set by Initialize and cleared by a failed login or by Stop. OnDisconnect stops the
        /// subscriptions only while it is true.
        /// </summary>
        private bool _shouldAutoReconnect;
        /// <summary>
        /// Set when no session id was obtained; OnDisconnect reports it once and then resets it.
        /// </summary>
        private bool LoginFailed;
        /// <summary>
        /// When true, every level-1 quote is also raised as a level-2 update.
        /// </summary>
        private bool isTrial;
        /// <summary>
        /// Always true here, so intraday bar times are moved forward by one bar length.
        /// </summary>
        private readonly bool _mapCandlesToCloseTime = true;
        private MarketdataStream _marketdataStream;
        private string[] userSubscription;
        private QmLevel1Subscription level1 = new QmLevel1Subscription();
        private QmLevel2Subscription level2 = new QmLevel2Subscription();
        private QuoteMediaConfig cfg;
        /// <summary>
        /// Session id from GetSid, used in the stream credentials and in the REST queries.
        /// </summary>
        private string Sid;

        private CancellationTokenSource _cts = new CancellationTokenSource();

        /// <summary>
        /// Adds TLS 1.2 to the enabled protocols and picks the first time zone that resolves. If
        /// none resolves, the throw makes the type initializer fail, and every later use of the
        /// class throws TypeInitializationException.
        /// </summary>
        static UniversalMarketDataProvider()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            foreach (var timeZoneName in _timeZoneNames)
            {
                try
                {
                    TimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZoneName);

                    // Returning on the first success keeps the earlier name in the list.
                    return;
                }
                catch (TimeZoneNotFoundException)
                {
                    Console.WriteLine($"TZ {timeZoneName} not found");
                }
            }
            throw new TimeZoneNotFoundException("Non of specified timezones for EDT found");
        }

        /// <summary>
        /// False before Initialize and whenever connecting left the stream null.
        /// </summary>
        public bool IsReady => _marketdataStream?.State == STATE.STREAM_STATE_READY;

        //subscription status change evet (ready / not ready)
        public event EventHandler ConnectionStateChanged;

        //for some reason authorization was failed
        public event EventHandler AuthorizationFailed;

        //server prints
        public event EventHandler<EquityPrint> OnPrint;

        //server best bid/ask quotes
        public event EventHandler<EquityQuote> OnQuote;

        //server l2 quotes
        public event EventHandler<EquityLevelData> OnLevelDataUpdate;

        //server l2 quotes
        public event EventHandler<EquityFullOrderBookCache> OnFullOrderBookCache;

        //server window high/low/last/change quotes
        public event EventHandler<EquityTodayInfo> OnTodayInfo;

        //historical candles response
        public event EventHandler<EquityHistoricalDataResponse> OnHistoricalDataResponse;

        /// <summary>
        /// Send request to historical chart data service and return candles data 
        /// via OnHistoricalDataResponse
        /// </summary>
        public async Task SendHistoricalDataRequest(EquityHistoricalDataRequest request)
        {
            // When the stream is not ready, this returns without raising any response.
            if (!IsReady)
                return;
            var url = $"{cfg.ServiceUri}{RestApiChartPath}"
                      + $"?webmasterId={HttpUtility.UrlEncode(cfg.Wmid)}"
                      + $"&symbol={HttpUtility.UrlEncode(request.Symbol)}"
                      + $"&sid={HttpUtility.UrlEncode(Sid)}";

                url += $"&start={request.BeginDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}"
                    + $"&end={request.EndDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}";

                // Intraday requests pass the bar length in minutes, and other types pass a
                // frequency. Both helpers run outside the try below, so an unsupported type or
                // setting faults the returned task instead of raising an Error response.
                url += request.RequestType == EquityHistoryRequestType.Intraday
                    ? $"&interval={GetCandleSize(request.RequestType, request.RequestTypeParam)}"
                    : $".000Z&freq={GetBarFrequency(request.RequestType)}&datatype=eod";

            try
            {
                // A non-success status falls out of this block to the Error response at the end.
                using (var client = new HttpClient())
                {
                    var httpResponse = await client.GetAsync(url);

                    if (httpResponse.IsSuccessStatusCode)
                    {
                        // Dates are parsed as UTC, so ConvertTimeFromUtc below does not meet
                        // local-kind values, which it would reject.
                        var jss = new JsonSerializerSettings
                        {
                            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                            DateParseHandling = DateParseHandling.DateTimeOffset
                        };
                        var content = await httpResponse.Content.ReadAsStringAsync();
                        var data = JsonConvert.DeserializeObject<GetEnhancedChartDataResponse>(content, jss);

                        if (request.RequestType == EquityHistoryRequestType.Intraday)
                        {
                            // Only the first intraday result is used. If the results are empty,
                            // First throws, and the catch turns that into an Error response.
                            var candles = data.Results.Intraday.First().Interval;

                            //converting time to EST/EDT
                            var shiftInterval = GetTimeShiftInterval(request.RequestType, request.RequestTypeParam);
                            var response = new EquityHistoricalDataResponse(request.RequestId)
                            {
                                ResponseCode = EquityHistoricalResponseCode.Success,
                                BarList = candles.Select(c => new EquityBar
                                {
                                    Close = c.Close,
                                    High = c.High,
                                    Low = c.Low,
                                    Open = c.Open,
                                    Time = TimeZoneInfo.ConvertTimeFromUtc(c.StartDateTime, TimeZoneInfo),
                                    Volume = (long)c.Volume
                                })
                                .OrderBy(c => c.Time)
                                .ToList()
                            };

                            // Filtering runs before the shift, so the window applies to bar start
                            // times. For example, a 5-minute bar starting at 9:30 passes a 9:30
                            // filter and then reads 9:35.
                            response.BarList = Filter(response.BarList, request.BeginFilterTime, request.EndFilterTime);
                            ApplyTimeShift(response.BarList, shiftInterval);

                            // The event is raised on the thread pool and not awaited, so handlers
                            // may run after this method has returned.
                            Task.Run(() => { OnHistoricalDataResponse?.Invoke(this, response); });
                        }
                        else
                        {
                            // End-of-day bars get no filter and no time shift.
                            var candles = data.Results.History.First().EodData;

                            var response = new EquityHistoricalDataResponse(request.RequestId)
                            {
                                ResponseCode = EquityHistoricalResponseCode.Success,
                                BarList = candles.Select(c => new EquityBar
                                {
                                    Close = (float)c.Close,
                                    High = (float)c.High,
                                    Low = (float)c.Low,
                                    Open = (float)c.Open,
                                    Time = TimeZoneInfo.ConvertTimeFromUtc(c.Date, TimeZoneInfo),
                                    Volume = (long)c.Volume
                                })
                                .OrderBy(c => c.Time)
                                .ToList()
                            };

                            Task.Run(() => { OnHistoricalDataResponse?.Invoke(this, response); });
                        }

                        // Returning here skips the Error response below.
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // Reached on a non-success status or on any exception thrown inside the try.
            Task.Run(() =>
            {
                OnHistoricalDataResponse?.Invoke(this,
                    new EquityHistoricalDataResponse(request.RequestId)
                    {
                        ResponseCode = EquityHistoricalResponseCode.Error,
                        Message = "Request was unsuccessful"
                    });
            });
        }

        /// <summary>
        /// Changes the bars in place.
        /// </summary>
        private void ApplyTimeShift(List<EquityBar> candles, TimeSpan shift)
        {
            if (!_mapCandlesToCloseTime)
                return;
            
            foreach (var candle in candles)
            {
                candle.Time = candle.Time.Add(shift);
            }
        }

        /// <summary>
        /// Keeps bars whose hour and minute are at or after begin and before end, ignoring the
        /// date. For example, with 9:30 to 16:00, bars at 9:29 and 16:00 are dropped and bars at
        /// 9:30 and 15:59 are kept. A null begin disables filtering even when an end is given, and
        /// a non-null begin requires a non-null end.
        /// </summary>
        private List<EquityBar> Filter(List<EquityBar> candles, TimeOfDay beginTime, TimeOfDay endTime)
        {
            if (beginTime != null)
                candles = candles.Where(x => (x.Time.Hour > beginTime.Hours || (x.Time.Hour == beginTime.Hours && x.Time.Minute >= beginTime.Minutes)) && 
                                             (x.Time.Hour < endTime.Hours || (x.Time.Hour == endTime.Hours && x.Time.Minute < endTime.Minutes))).ToList();

            return candles;
        }

        /// <summary>
        /// The shift equals the bar length, so a bar's Time marks its close. It is zero for
        /// non-intraday requests.
        /// </summary>
        private TimeSpan GetTimeShiftInterval(EquityHistoryRequestType type, EquityRequestTypeParam param)
        {
            if (!_mapCandlesToCloseTime || type != EquityHistoryRequestType.Intraday)
                return TimeSpan.Zero;

            switch (param) {
                case EquityRequestTypeParam.OneMin: return TimeSpan.FromMinutes(1);
                case EquityRequestTypeParam.TwoMin: return TimeSpan.FromMinutes(2);
                case EquityRequestTypeParam.FiveMin: return TimeSpan.FromMinutes(5);
                case EquityRequestTypeParam.FifteenMin: return TimeSpan.FromMinutes(15);
                case EquityRequestTypeParam.ThirtyMin: return TimeSpan.FromMinutes(30);
                case EquityRequestTypeParam.SixtyMin: return TimeSpan.FromMinutes(60);
                default:
                    throw new ArgumentOutOfRangeException(nameof(param), param, null);
            }
        }

        /// <summary>
        /// Returns minutes per bar. Non-intraday types return 1, but their URL does not use this
        /// value.
        /// </summary>
        private int GetCandleSize(EquityHistoryRequestType type, EquityRequestTypeParam param)
        {
            if (type != EquityHistoryRequestType.Intraday)
                return 1;

            switch (param)
            {
                case EquityRequestTypeParam.OneMin: return 1;
                case EquityRequestTypeParam.TwoMin: return 2;
                case EquityRequestTypeParam.FiveMin: return 5;
                // This sends 15 as the interval, matching the 15-minute shift for the same
                // setting.
                case EquityRequestTypeParam.FifteenMin: return 15;
                case EquityRequestTypeParam.ThirtyMin: return 30;
                case EquityRequestTypeParam.SixtyMin: return 60;
                default:
                    throw new ArgumentOutOfRangeException(nameof(param), param, null);
            }
        }

        /// <summary>
        /// Only Daily, Weekly and Monthly are accepted; any other non-intraday type throws.
        /// </summary>
        private string GetBarFrequency(EquityHistoryRequestType type)
        {
            switch (type)
            {
                case EquityHistoryRequestType.Daily: return "day";
                case EquityHistoryRequestType.Weekly: return "week";
                case EquityHistoryRequestType.Monthly: return "month";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Wires the inner subscription events so that they re-raise from this provider with this
        /// provider as sender.
        /// </summary>
        public UniversalMarketDataProvider()
        {
            level2.OnLevelDataUpdate += Sub_OnLevelDataUpdate;
            level2.OnFullOrderBookCache += Sub_OnFullOrderBookCache;

            level1.OnPrint += Sub_OnPrint;
            level1.OnQuote += Sub_OnQuote;
            level1.OnTodayInfo += Sub_OnTodayInfo;
        }

        //interface
        public async Task SubscribeStock(string stockName, bool level1Only = false)
        {
            if (string.IsNullOrEmpty(stockName) || !IsReady)
                return;

            try
            {
                await level1.SubscribeStock(stockName);
                
                if (level1Only)
                    return;
                
                await level2.SubscribeStock(stockName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        //interface
        public async Task UnsubscribeStock(string stockName, bool level2Only = false)
        {
            if (string.IsNullOrEmpty(stockName) || !IsReady)
                return;
            try
            {
                await level2.UnsubscribeStock(stockName);

                if (level2Only)
                    return;

                await level1.UnsubscribeStock(stockName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Builds the JSON body by hand: Wmid is inserted unquoted, while the username and password
        /// go through JsonConvert.ToString, which yields quoted and escaped JSON strings. The HTTP
        /// status is not checked, so a reply without Sid gives null, as does any exception, and the
        /// caller treats null as a failed login.
        /// </summary>
        private async Task<string> GetSid(QuoteMediaConfig cfg)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string url = $"{cfg.ServiceUri}{RestApiAuthPath}/";

                    HttpContent httpContent = new StringContent("{\"wmId\": " + cfg.Wmid +
                    ", \"username\": " + JsonConvert.ToString(cfg.Username) + ", \"password\": " + JsonConvert.ToString(cfg.Password) + "}", Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await client.PostAsync(url, httpContent);
                    string responseContent = await httpResponse.Content.ReadAsStringAsync();

                    return JsonConvert.DeserializeObject<QuoteMediaAuthResponse>(responseContent).Sid;

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Also stores the result in userSubscription as a side effect, and returns null on any
        /// exception.
        /// </summary>
        private async Task<string[]> GetUserSubscriptions()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string url = $"{cfg.ServiceUri}{RestApiUserSubscriptions}" +
                        $"webmasterId={cfg.Wmid}&userName={cfg.Username}&sid={Sid}&details=false&excludeProductEndingToday=false";

                    HttpResponseMessage httpResponse = await client.GetAsync(url);
                    string responseContent = await httpResponse.Content.ReadAsStringAsync();
                    userSubscription = JsonConvert.DeserializeObject<string[]>(responseContent);

                    return userSubscription;

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return null;
            }
        }
        
        /// <summary>
        /// Requires userSubscription to be non-null, which ConnectToQuoteMedia checks. A trial is
        /// detected by substring match on any product name.
        /// </summary>
        private void SetSubscriptionType()
        {
            isTrial = userSubscription.Any(sub => sub.Contains("QUOTESTREAM_CONNECT_TRIAL_30"));
        }

        //main entry point
        public async Task Initialize(QuoteMediaConfig cfg)
        {
            this.cfg = cfg;
            this._shouldAutoReconnect = true;
            this._marketdataStream = await ConnectToQuoteMedia();
        }

        /// <summary>
        /// Runs only once the stream is READY, which is when OnStateChange calls it.
        /// </summary>
        private void InitializeSubscriptions(MarketdataStream stream)
        {
            if (!IsReady)
                return;
            level1.Initialize(stream);
            level2.Initialize(stream);
        }

        /// <summary>
        /// Handlers are bound before Open so that the state changes raised while opening reach
        /// OnStateChange.
        /// </summary>
        private async Task<MarketdataStream> ConnectToQuoteMedia()
        {
            Sid = await GetSid(cfg);

            // Without a session id no stream is created, and auto-reconnect is turned off.
            if (Sid == null)
            {
                LoginFailed = true;
                _shouldAutoReconnect = false;

                AuthorizationFailed?.Invoke(this, EventArgs.Empty);

                return null;
            }

            // A failed products call is not fatal; isTrial then keeps its previous value.
            userSubscription = await GetUserSubscriptions();
            if (userSubscription != null)
                SetSubscriptionType();

            //creating streaming api instance
            var streamConfig = new StreamConfig()
                .ConflationMs(StreamConfig.Conflation.DEFAULT)
                .Format("application/qitch");

            _marketdataStream = StreamerAPI.Create(streamConfig);

            //binding to streamer events
            SubscribeToQmEvents();

            try
            {
                // Wait blocks the caller until the loop ends. The loop makes at most two attempts
                // and pauses 100 ms after each failure.
                Task.Run(() =>
                {
                    int maxRetries = 2;

                    var triesCount = 0;

                    while (triesCount < maxRetries)
                    {
                        triesCount += 1;
                        try
                        {
                            _marketdataStream.Open($"{cfg.ServiceUri}{StreamingPath}",
                                new SidCredentials(Sid));
                        }
                        catch (StreamException e)
                        {
                            Console.WriteLine($"{e.Message} Retry {triesCount} of {maxRetries}");
                            Thread.Sleep(100);
                            continue;
                        }
                        catch (System.TimeoutException e)
                        {
                            Console.WriteLine($"{e.Message} Retry {triesCount} of {maxRetries}");
                            Thread.Sleep(100);
                            continue;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                            Thread.Sleep(100);
                            continue;
                        }

                        return;
                    }

                    Console.WriteLine("Failed to open Stream, see early logs.");
                    // Clearing the field makes IsReady false and gives Initialize a null result.
                    _marketdataStream = null;
                }).Wait();
            }
            catch (Exception e)
            {
                // An exception escaping the opening task is handled as a disconnect.
                Console.WriteLine(e);
                OnDisconnect();
            }

            return _marketdataStream;
        }

        private void SubscribeToQmEvents()
        {
            if (_marketdataStream == null)
                return;

            // The delegates are assigned, not added, so each callback has a single handler, and
            // assigning null detaches it.
            _marketdataStream.OnMessage = HandleMessage;
            _marketdataStream.OnError = HandleError;
            _marketdataStream.OnCtrlMessage = HandleCtrlMessage;
            _marketdataStream.OnStateChange = OnStateChange;
        }

        private void UnsubscribeFromQmEvents()
        {
            if (_marketdataStream == null)
                return;

            _marketdataStream.OnMessage = null;
            _marketdataStream.OnError = null;
            _marketdataStream.OnCtrlMessage = null;
            _marketdataStream.OnStateChange = null;
        }

        /// <summary>
        /// On READY the subscriptions are initialized before ConnectionStateChanged fires, so
        /// listeners can subscribe right away. Every listed state raises the event, and any other
        /// value throws.
        /// </summary>
        private void OnStateChange(STATE oldvalue, STATE newvalue)
        {
            switch (newvalue)
            {
                case STATE.STREAM_STATE_READY:
                    InitializeSubscriptions(_marketdataStream);
                    ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
                    break;
                case STATE.STREAM_STATE_CLOSED:
                    OnDisconnect();
                    ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
                    break;
                case STATE.STREAM_STATE_NONE:
                case STATE.STREAM_STATE_OPEN:
                case STATE.STREAM_STATE_AUTHORIZING:
                case STATE.STREAM_STATE_ERROR:
                    ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(newvalue), newvalue, null);
            }
        }

        /// <summary>
        /// Detaches the stream handlers first, so a closed stream delivers no more messages. When
        /// auto-reconnect is off, the subscriptions are left as they are.
        /// </summary>
        private async void OnDisconnect()
        {
            //unsubscribe from marketdata stream
            UnsubscribeFromQmEvents();

            if (LoginFailed)
            {
                LoginFailed = false;
                _shouldAutoReconnect = false;
                AuthorizationFailed?.Invoke(this, EventArgs.Empty);
            }

            if (!_shouldAutoReconnect)
                return;

            //destroying subscriptions
            level1.Stop();
            level2.Stop();
        }

        private void Sub_OnFullOrderBookCache(object sender, EquityFullOrderBookCache e)
        {
            OnFullOrderBookCache?.Invoke(this, e);
        }

        private void Sub_OnTodayInfo(object sender, EquityTodayInfo e)
        {
            OnTodayInfo?.Invoke(this, e);
        }

        private void Sub_OnQuote(object sender, EquityQuote e)
        {
            OnQuote?.Invoke(this, e);

            // Trial accounts get level-2 updates built from each level-1 quote.
            if (isTrial)
                OnLevelDataUpdate?.Invoke(this, e.ConvertQuoteToLevelData());
        }

        private void Sub_OnPrint(object sender, EquityPrint e)
        {
            OnPrint?.Invoke(this, e);
        }

        private void Sub_OnLevelDataUpdate(object sender, EquityLevelData e)
        {
            OnLevelDataUpdate?.Invoke(this, e);
        }

        /// <summary>
        /// Book messages go to level 2, and price, quote and trade messages go to level 1. The
        /// other listed types, and any type not listed, are dropped.
        /// </summary>
        private void HandleMessage(MarketdataMessage msg)
        {
            switch (msg)
            {
                case PurgeBook _:
                case BookDelete _:
                case BookOrder _:
                case MMQuote _:
                    // Every book message is also written to the console before processing.
                    Console.WriteLine("receive"+msg);
                    level2.ProcessBookMessage(msg);
                    break;
                case PriceData priceData:
                    level1.ProcessPriceData(priceData);
                    break;
                case Quote quote:
                    level1.ProcessQuote(quote);
                    break;
                case Trade trade:
                    level1.ProcessTrade(trade);
                    break;
                case LastSale _:
                case Interval _:
                case ImbalanceStatus _:
                case IVGreeks _:
                case SymbolInfo _:
                case SymbolStatus _:
                case DerivativeInfo _:
                case Alert _:
                    break;
            }
        }

        private void HandleError(Exception e)
        {
        }

        private void HandleCtrlMessage(CtrlMessage msg)
        {
        }

        /// <summary>
        /// Auto-reconnect is cleared first, so the CLOSED state caused by Close makes OnDisconnect
        /// return without stopping the subscriptions a second time. A null stream throws at Close,
        /// which is logged.
        /// </summary>
        public Task Stop()
        {
            try
            {
                _shouldAutoReconnect = false;
                level1.Stop();
                level2.Stop();
                _cts.Cancel();
                _marketdataStream.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Dispose does not call Stop; it only disposes the subscriptions and the stream.
        /// </summary>
        public void Dispose()
        {
            level1?.Dispose();
            level2?.Dispose();

            _marketdataStream?.Dispose();
        }
    }
}
