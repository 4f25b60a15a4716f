// Part of the stand-in for the QuoteMedia feed's servers: one client of its stream. It speaks the
// JSON frames of the SDK stand-in (QuoteMedia.Streamer.Client.StreamWire): the first frame must
// carry a sid from the sign-in, then subscribe and unsubscribe frames are acknowledged, and each
// tick pushes the subscribed symbols' data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using QuoteMedia.Streamer.Client;
using QuoteMedia.Streamer.Message.Marketdata;

namespace QuoteMedia.Feed
{
    internal sealed class StreamSession
    {
        #region Fields

        private static readonly string[] Exchanges = { "Q", "P", "Z", "K" };

        private readonly WebSocket _socket;
        private readonly UserStore _users;
        private readonly Func<string, PriceGenerator> _generators;
        private readonly TimeSpan _tick;
        private readonly Random _random = new Random(7);

        /// <summary>
        /// Held while subscriptions change and while frames are sent, so nothing for a symbol
        /// follows the acknowledgement of its unsubscribe.
        /// </summary>
        private readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);
        private readonly Dictionary<string, HashSet<MarketdataType>> _subscriptions = new Dictionary<string, HashSet<MarketdataType>>();
        private readonly Dictionary<string, BookSimulator> _books = new Dictionary<string, BookSimulator>();
        private bool _bookAllowed;

        #endregion

        internal StreamSession(WebSocket socket, UserStore users, Func<string, PriceGenerator> generators, TimeSpan tick)
        {
            _socket = socket;
            _users = users;
            _generators = generators;
            _tick = tick;
        }

        #region Methods

        internal async Task Run(CancellationToken token)
        {
            var auth = await Receive(token);
            var user = _users.FindSession(auth?.Sid);
            if (auth?.Type != "auth" || user == null)
            {
                await Send(StreamWire.Write(new ControlFrame { Type = "auth", Ok = false, Reason = "Unknown session" }), token);
                await _socket.CloseAsync(WebSocketCloseStatus.PolicyViolation, "Unknown session", token);
                return;
            }

            // A trial-only user gets no book data: its order book subscriptions are acknowledged
            // and left empty.
            _bookAllowed = UserStore.ProductsOf(user).Any(product => product != UserStore.TrialProduct);
            await Send(StreamWire.Write(new ControlFrame { Type = "auth", Ok = true }), token);
            using (var ticks = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                var pushing = Push(ticks.Token);
                try
                {
                    ControlFrame frame;
                    while ((frame = await Receive(token)) != null)
                    {
                        await Change(frame, token);
                    }

                    await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "close", token);
                }
                finally
                {
                    ticks.Cancel();
                    await pushing;
                }
            }
        }

        /// <summary>
        /// Applies a subscribe or unsubscribe, acknowledges it, and for new subscriptions sends the
        /// current quote, trade and session data or the whole book at once.
        /// </summary>
        private async Task Change(ControlFrame frame, CancellationToken token)
        {
            await _gate.WaitAsync(token);
            try
            {
                var added = new List<(string Symbol, MarketdataType Type)>();
                foreach (var symbol in frame.Symbols ?? Array.Empty<string>())
                {
                    if (!_subscriptions.TryGetValue(symbol, out var types))
                    {
                        _subscriptions[symbol] = types = new HashSet<MarketdataType>();
                    }

                    foreach (var type in frame.Types ?? Array.Empty<MarketdataType>())
                    {
                        if (frame.Type == "subscribe" && (_bookAllowed || type != MarketdataType.OrderBook) && types.Add(type))
                        {
                            added.Add((symbol, type));
                        }
                        else if (frame.Type == "unsubscribe")
                        {
                            types.Remove(type);
                        }
                    }

                    if (types.Count == 0)
                    {
                        _subscriptions.Remove(symbol);
                        _books.Remove(symbol);
                    }
                }

                var known = frame.Type == "subscribe" || frame.Type == "unsubscribe";
                await SendUnlocked(StreamWire.Write(new ControlFrame { Type = "ack", Id = frame.Id, Ok = known, Reason = known ? null : $"Unknown request {frame.Type}" }), token);

                var now = DateTime.UtcNow;
                foreach (var (symbol, type) in added)
                {
                    var messages = type == MarketdataType.OrderBook
                        ? Book(symbol).Snapshot(_generators(symbol).PriceAt(now))
                        : new[] { Make(symbol, type, now) };
                    foreach (var message in messages)
                    {
                        await SendUnlocked(StreamWire.Write(message), token);
                    }
                }
            }
            finally
            {
                _gate.Release();
            }
        }

        private async Task Push(CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    await Task.Delay(_tick, token);
                    await _gate.WaitAsync(token);
                    try
                    {
                        var now = DateTime.UtcNow;
                        foreach (var (symbol, types) in _subscriptions)
                        {
                            foreach (var type in types)
                            {
                                var messages = type == MarketdataType.OrderBook
                                    ? Book(symbol).Step(_generators(symbol).PriceAt(now))
                                    : new[] { Make(symbol, type, now) };
                                foreach (var message in messages)
                                {
                                    await SendUnlocked(StreamWire.Write(message), token);
                                }
                            }
                        }
                    }
                    finally
                    {
                        _gate.Release();
                    }
                }
            }
            catch (Exception e) when (e is OperationCanceledException or WebSocketException or ObjectDisposedException)
            {
            }
        }

        private MarketdataMessage Make(string symbol, MarketdataType type, DateTime now)
        {
            var generator = _generators(symbol);
            var price = generator.PriceAt(now);
            switch (type)
            {
                case MarketdataType.Quote:
                    var half = Math.Max(0.01, Math.Round(price * 0.0005, 2));
                    return new Quote
                    {
                        Symbol = symbol,
                        Timestamp = now,
                        BidPrice = Math.Round(price - half, 2),
                        BidSize = 100 * _random.Next(1, 20),
                        BidExchange = Exchanges[_random.Next(Exchanges.Length)],
                        AskPrice = Math.Round(price + half, 2),
                        AskSize = 100 * _random.Next(1, 20),
                        AskExchange = Exchanges[_random.Next(Exchanges.Length)]
                    };
                case MarketdataType.Trade:
                    return new Trade
                    {
                        Symbol = symbol,
                        Timestamp = now,
                        Price = price,
                        Size = 100 * _random.Next(1, 10),
                        Exchange = Exchanges[_random.Next(Exchanges.Length)]
                    };
                default:
                    var session = generator.SessionSoFar(now);
                    return new PriceData
                    {
                        Symbol = symbol,
                        Timestamp = now,
                        Open = session.Open,
                        High = session.High,
                        Low = session.Low,
                        Last = session.Close,
                        Volume = session.Volume,
                        PreviousClose = generator.PreviousClose(now)
                    };
            }
        }

        private BookSimulator Book(string symbol)
        {
            if (!_books.TryGetValue(symbol, out var book))
            {
                _books[symbol] = book = new BookSimulator(symbol);
            }

            return book;
        }

        /// <summary>
        /// The next control frame, or null once the client closes.
        /// </summary>
        private async Task<ControlFrame> Receive(CancellationToken token)
        {
            var buffer = new byte[4096];
            using (var text = new MemoryStream())
            {
                while (true)
                {
                    var result = await _socket.ReceiveAsync(buffer, token);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        return null;
                    }

                    text.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        StreamWire.Read(Encoding.UTF8.GetString(text.ToArray()), out var control);
                        return control;
                    }
                }
            }
        }

        private async Task Send(string frame, CancellationToken token)
        {
            await _gate.WaitAsync(token);
            try
            {
                await SendUnlocked(frame, token);
            }
            finally
            {
                _gate.Release();
            }
        }

        private Task SendUnlocked(string frame, CancellationToken token)
        {
            return _socket.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, token);
        }

        #endregion
    }
}
