// Stand-in for QuoteMedia.Streamer.Client.MarketdataStream of the QuoteMedia streaming SDK. It talks
// to the feed stand-in (stubs/QuoteMedia/FeedServer) over a WebSocket with the JSON frames of
// StreamWire, at the address given to Open (http/https become ws/wss).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using QuoteMedia.Streamer.Client.Auth;
using QuoteMedia.Streamer.Message.Control;
using QuoteMedia.Streamer.Message.Marketdata;

namespace QuoteMedia.Streamer.Client
{
    public class MarketdataStream : IDisposable
    {
        #region Nested types

        public class SubscriptionOptions
        {
            public StreamConfig.Conflation Conflation { get; set; } = StreamConfig.Conflation.DEFAULT;
        }

        #endregion

        #region Fields

        private static readonly TimeSpan OpenTimeout = TimeSpan.FromSeconds(10);

        private readonly object _sync = new object();
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        private readonly ConcurrentDictionary<int, TaskCompletionSource<ControlFrame>> _pending = new ConcurrentDictionary<int, TaskCompletionSource<ControlFrame>>();

        private ClientWebSocket _socket;
        private TaskCompletionSource<ControlFrame> _authReply;
        private int _lastRequestId;
        private STATE _state = STATE.STREAM_STATE_NONE;

        #endregion

        internal MarketdataStream(StreamConfig config)
        {
            Config = config;
        }

        #region Properties

        internal StreamConfig Config { get; }

        public STATE State
        {
            get
            {
                lock (_sync)
                {
                    return _state;
                }
            }
        }

        public Action<MarketdataMessage> OnMessage { get; set; }

        public Action<Exception> OnError { get; set; }

        public Action<CtrlMessage> OnCtrlMessage { get; set; }

        public Action<STATE, STATE> OnStateChange { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Connects, sends the sid and blocks until the feed accepts it (READY). Throws
        /// TimeoutException when the feed does not answer in time and StreamException when it
        /// cannot be reached or refuses the sid (state ERROR).
        /// </summary>
        public void Open(string url, SidCredentials credentials)
        {
            var socket = new ClientWebSocket();
            try
            {
                using (var cts = new CancellationTokenSource(OpenTimeout))
                {
                    socket.ConnectAsync(ToWebSocketUri(url), cts.Token).GetAwaiter().GetResult();
                }
            }
            catch (OperationCanceledException)
            {
                socket.Dispose();
                throw new TimeoutException($"Stream {url} did not answer in {OpenTimeout.TotalSeconds} s");
            }
            catch (Exception e)
            {
                socket.Dispose();
                throw new StreamException($"Stream {url} cannot be reached: {e.Message}", e);
            }

            _socket = socket;
            _authReply = new TaskCompletionSource<ControlFrame>(TaskCreationOptions.RunContinuationsAsynchronously);
            SetState(STATE.STREAM_STATE_OPEN);
            Task.Run(() => ReceiveLoop(socket));

            SetState(STATE.STREAM_STATE_AUTHORIZING);
            ControlFrame reply;
            try
            {
                Send(socket, new ControlFrame { Type = "auth", Sid = credentials.Sid }).GetAwaiter().GetResult();
                if (!_authReply.Task.Wait(OpenTimeout))
                {
                    throw new TimeoutException($"Stream {url} did not authorise in {OpenTimeout.TotalSeconds} s");
                }

                reply = _authReply.Task.Result;
            }
            catch (Exception e)
            {
                Fail(socket);
                if (e is TimeoutException)
                {
                    throw;
                }

                throw new StreamException($"Stream {url} closed while authorising", e);
            }

            if (reply.Ok != true)
            {
                Fail(socket);
                throw new StreamException($"Stream refused the session: {reply.Reason}");
            }

            SetState(STATE.STREAM_STATE_READY);
        }

        /// <summary>
        /// Completes once the feed has taken the subscription; data for it may follow at once.
        /// </summary>
        public Task SubscribeAsync(string[] symbols, MarketdataType[] types, SubscriptionOptions options)
        {
            return Request("subscribe", symbols, types);
        }

        /// <summary>
        /// Completes once the feed has dropped the subscription; nothing more comes for it after.
        /// </summary>
        public Task UnsubscribeAsync(string[] symbols, MarketdataType[] types, SubscriptionOptions options)
        {
            return Request("unsubscribe", symbols, types);
        }

        /// <summary>
        /// Sends the close handshake and moves to CLOSED; a stream that was never opened stays as
        /// it is.
        /// </summary>
        public void Close()
        {
            var socket = Interlocked.Exchange(ref _socket, null);
            if (socket == null)
            {
                return;
            }

            try
            {
                if (socket.State == WebSocketState.Open)
                {
                    _sendLock.Wait();
                    try
                    {
                        using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(2)))
                        {
                            socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "close", cts.Token).GetAwaiter().GetResult();
                        }
                    }
                    finally
                    {
                        _sendLock.Release();
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException or OperationCanceledException)
            {
                socket.Abort();
            }

            SetState(STATE.STREAM_STATE_CLOSED);
        }

        public void Dispose()
        {
            Close();
        }

        private async Task Request(string type, string[] symbols, MarketdataType[] types)
        {
            var socket = _socket;
            if (socket == null || State != STATE.STREAM_STATE_READY)
            {
                throw new StreamException($"Stream is not ready ({State})");
            }

            var id = Interlocked.Increment(ref _lastRequestId);
            var reply = new TaskCompletionSource<ControlFrame>(TaskCreationOptions.RunContinuationsAsynchronously);
            _pending[id] = reply;
            await Send(socket, new ControlFrame { Type = type, Id = id, Symbols = symbols, Types = types });

            var answer = await reply.Task;
            if (answer.Ok != true)
            {
                throw new StreamException($"Stream refused {type}: {answer.Reason}");
            }
        }

        private async Task Send(ClientWebSocket socket, ControlFrame frame)
        {
            var bytes = Encoding.UTF8.GetBytes(StreamWire.Write(frame));
            await _sendLock.WaitAsync();
            try
            {
                await socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
            }
            finally
            {
                _sendLock.Release();
            }
        }

        /// <summary>
        /// Hands each market data frame to OnMessage on this loop's thread, in arrival order. When
        /// the socket ends, waiting requests fail and a READY stream becomes CLOSED.
        /// </summary>
        private async Task ReceiveLoop(ClientWebSocket socket)
        {
            var buffer = new byte[16 * 1024];
            Exception failure = null;
            try
            {
                using (var text = new MemoryStream())
                {
                    while (true)
                    {
                        var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            break;
                        }

                        text.Write(buffer, 0, result.Count);
                        if (!result.EndOfMessage)
                        {
                            continue;
                        }

                        var frame = Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length);
                        text.SetLength(0);
                        Dispatch(frame);
                    }
                }
            }
            catch (Exception e)
            {
                failure = e;
            }

            if (failure != null && _socket == socket)
            {
                OnError?.Invoke(failure);
            }

            var closed = new StreamException("Stream closed", failure);
            _authReply?.TrySetException(closed);
            foreach (var id in _pending.Keys)
            {
                if (_pending.TryRemove(id, out var waiting))
                {
                    waiting.TrySetException(closed);
                }
            }

            socket.Dispose();
            if (State == STATE.STREAM_STATE_READY)
            {
                Interlocked.CompareExchange(ref _socket, null, socket);
                SetState(STATE.STREAM_STATE_CLOSED);
            }
        }

        private void Dispatch(string frame)
        {
            var message = StreamWire.Read(frame, out var control);
            if (message != null)
            {
                try
                {
                    OnMessage?.Invoke(message);
                }
                catch (Exception e)
                {
                    OnError?.Invoke(e);
                }

                return;
            }

            if (control.Type == "auth")
            {
                _authReply.TrySetResult(control);
            }
            else if (control.Type == "ack" && _pending.TryRemove(control.Id, out var waiting))
            {
                waiting.TrySetResult(control);
            }
        }

        private void Fail(ClientWebSocket socket)
        {
            Interlocked.CompareExchange(ref _socket, null, socket);
            socket.Abort();
            SetState(STATE.STREAM_STATE_ERROR);
        }

        private void SetState(STATE newState)
        {
            STATE oldState;
            lock (_sync)
            {
                oldState = _state;
                if (oldState == newState)
                {
                    return;
                }

                _state = newState;
            }

            OnStateChange?.Invoke(oldState, newState);
        }

        private static Uri ToWebSocketUri(string url)
        {
            var builder = new UriBuilder(url);
            builder.Scheme = builder.Scheme switch
            {
                "https" => "wss",
                "http" => "ws",
                _ => builder.Scheme
            };
            return builder.Uri;
        }

        #endregion
    }
}
