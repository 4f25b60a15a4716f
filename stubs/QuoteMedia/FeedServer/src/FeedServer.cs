// Stand-in for the QuoteMedia feed's servers, on loopback: the REST sign-in, the user products call,
// the chart data call and the stream, at the paths and with the JSON shapes that
// DradaLix.QuoteMedia.UniversalDataProvider (014) sends and reads. Tests start it in-process with
// FeedServer.Start; the console program (Program.cs) does the same from its arguments.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace QuoteMedia.Feed
{
    public sealed class FeedServer : IDisposable
    {
        #region Fields

        private const string AuthPath = "/auth/p/authenticate/v0";
        private const string ProductsPath = "/ums/account/getUserProducts";
        private const string ChartPath = "/data/getEnhancedChartData.json";
        private const string StreamPath = "/cache/stream/v1";

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        private readonly HttpListener _listener = new HttpListener();
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly ConcurrentDictionary<string, PriceGenerator> _generators = new ConcurrentDictionary<string, PriceGenerator>(StringComparer.OrdinalIgnoreCase);
        private readonly UserStore _users;
        private readonly TimeSpan _tick;

        #endregion

        private FeedServer(int port, string usersFile, TimeSpan tick)
        {
            Port = port;
            _users = new UserStore(usersFile ?? Path.Combine(AppContext.BaseDirectory, "users.json"));
            _tick = tick;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        #region Properties

        public int Port { get; }

        /// <summary>
        /// The feed's ServiceUri, e.g. http://127.0.0.1:9310; the stream is at {BaseUrl}/cache/stream/v1.
        /// </summary>
        public string BaseUrl => $"http://127.0.0.1:{Port}";

        #endregion

        #region Methods

        /// <summary>
        /// Listens on 127.0.0.1:port (0 takes a free port). usersFile defaults to the users.json
        /// shipped beside the program; tickMs is how often the stream pushes data.
        /// </summary>
        public static FeedServer Start(int port, string usersFile = null, int tickMs = 250)
        {
            var server = new FeedServer(port == 0 ? FreePort() : port, usersFile, TimeSpan.FromMilliseconds(tickMs));
            server._listener.Start();
            Task.Run(server.Accept);
            return server;
        }

        public void Dispose()
        {
            _stop.Cancel();
            _listener.Close();
        }

        private async Task Accept()
        {
            while (!_stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException)
                {
                    return;
                }

                _ = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.TrimEnd('/');
            try
            {
                switch (path)
                {
                    case AuthPath when context.Request.HttpMethod == "POST":
                        await SignIn(context);
                        break;
                    case ProductsPath:
                        Products(context);
                        break;
                    case ChartPath:
                        Chart(context);
                        break;
                    case StreamPath when context.Request.IsWebSocketRequest:
                        var socket = await context.AcceptWebSocketAsync(null);
                        await new StreamSession(socket.WebSocket, _users, Generator, _tick).Run(_stop.Token);
                        break;
                    default:
                        Reply(context, 404, new { status = $"No such call {path}" });
                        break;
                }
            }
            catch (JsonException e)
            {
                Reply(context, 400, new { status = e.Message });
            }
            catch (Exception e) when (e is OperationCanceledException or System.Net.WebSockets.WebSocketException or HttpListenerException or ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Body {"wmId": 1001, "username": "...", "password": "..."}; answers {"sid", "status"}, with
        /// no sid for an unknown user or a wrong password.
        /// </summary>
        private async Task SignIn(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = await reader.ReadToEndAsync();
            }

            var request = JsonSerializer.Deserialize<FeedUser>(body, Options);
            var sid = _users.SignIn(request.WmId, request.Username, request.Password);
            if (sid == null)
            {
                Reply(context, 401, new { status = "Invalid username or password" });
                return;
            }

            Reply(context, 200, new { sid, status = "OK" });
        }

        /// <summary>
        /// ?webmasterId=..&amp;userName=..&amp;sid=..: the user's product codes as a JSON string array.
        /// </summary>
        private void Products(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            var user = _users.FindSession(query["sid"]);
            if (user == null || user.Username != query["userName"] || user.WmId.ToString(CultureInfo.InvariantCulture) != query["webmasterId"])
            {
                Reply(context, 401, new { status = "Invalid session" });
                return;
            }

            Reply(context, 200, UserStore.ProductsOf(user));
        }

        /// <summary>
        /// ?webmasterId=..&amp;symbol=..&amp;sid=..&amp;start=yyyy-MM-dd&amp;end=yyyy-MM-dd, then either
        /// &amp;interval=N (minutes) for results.intraday[0].interval[], or end with ".000Z" and
        /// &amp;freq=day|week|month&amp;datatype=eod for results.history[0].eoddata[].
        /// </summary>
        private void Chart(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            var symbol = query["symbol"];
            if (_users.FindSession(query["sid"]) == null)
            {
                Reply(context, 401, new { status = "Invalid session" });
                return;
            }

            if (string.IsNullOrEmpty(symbol)
                || !TryDate(query["start"], out var start) || !TryDate(query["end"], out var end)
                || (!int.TryParse(query["interval"], out var interval) && query["datatype"] != "eod"))
            {
                Reply(context, 400, new { status = "symbol, start, end and interval or datatype=eod are required" });
                return;
            }

            var now = DateTime.UtcNow;
            if (query["datatype"] == "eod")
            {
                var bars = Generator(symbol).EodBars(start, end, query["freq"], now)
                    .Select(b => new { date = b.StartUtc, open = b.Open, high = b.High, low = b.Low, close = b.Close, volume = b.Volume });
                Reply(context, 200, new { results = new { history = new[] { new { symbol, eoddata = bars } } } });
                return;
            }

            var candles = Generator(symbol).IntradayBars(start, end, Math.Max(1, interval), now)
                .Select(b => new { startDateTime = b.StartUtc, open = b.Open, high = b.High, low = b.Low, close = b.Close, volume = b.Volume });
            Reply(context, 200, new { results = new { intraday = new[] { new { symbol, interval = candles } } } });
        }

        private PriceGenerator Generator(string symbol)
        {
            return _generators.GetOrAdd(symbol, s => new PriceGenerator(s));
        }

        private static bool TryDate(string text, out DateTime date)
        {
            date = default;
            return text != null && text.Length >= 10
                   && DateTime.TryParseExact(text.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static void Reply(HttpListenerContext context, int status, object body)
        {
            var bytes = JsonSerializer.SerializeToUtf8Bytes(body, Options);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        #endregion
    }
}
