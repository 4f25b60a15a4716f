/*
 * Talks to the chat server over one WebSocket, with JSON messages in both directions. Initialize
 * builds the socket, hooks its events and connects. Incoming text is sorted by the Action inside
 * its Response envelope and republished as typed events, and the token from the initialize reply
 * is stored and attached to later requests. Each sending method first awaits
 * ConnectionCompletionSource, which completes on the first open or error. When the socket closes,
 * its handlers are removed and SocketClosedEventHandler lets the owner call Initialize again.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Platform.Localization.Properties;
using Platform.Shared.Services;
using Platform.Wpf.Chat.APIMessages;
using Platform.Wpf.Chat.APIMessages.Requests;
using Platform.Wpf.Chat.APIMessages.Responces.Models;
using ReactiveUI;
using WebSocketSharp;
using ErrorEventArgs = WebSocketSharp.ErrorEventArgs;

namespace Platform.Wpf.Chat.Services
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ChatService))]
    public class ChatService : ReactiveObject
    {
        public event EventHandler<LoginResponse> OnRoomsGotedEventHandler;
        public event EventHandler<JoinRoomResponse> OnJoinedToRoomEventHandler;
        public event EventHandler<string> OnKickMessageResponseEventHandler;
        public event Action<Message> OnNewMessageEventHandler;
        public event Action LoginSuccessfulEventHandler;
        public event Action SocketClosedEventHandler;


        private INotificationService NotificationService { get; }
        /// <summary>
        /// Created once and not renewed by Initialize, so only the first open or error sets its
        /// result; after a reconnect it stays completed with that first value.
        /// </summary>
        public TaskCompletionSource<bool> ConnectionCompletionSource { get; private set; } =
            new TaskCompletionSource<bool>();

        /// <summary>
        /// Replaced on every Initialize, and all send methods use whichever socket is current.
        /// </summary>
        private WebSocket _webSocket;
        private ChatRestService _chatRestService;

        [ImportingConstructor]
        public ChatService(INotificationService notificationService)
        {
            NotificationService = notificationService;
        }

        /// <summary>
        /// Null until an initialize reply arrives, so requests sent before that carry no token.
        /// </summary>
        private string _token;

        /// <summary>
        /// Creates a new socket and REST helper each time and connects. When the socket is not alive
        /// after that, it shows the notice and returns false.
        /// </summary>
        public bool Initialize(string connectionString)
        {
            _webSocket = new WebSocket(connectionString);
            _chatRestService = new ChatRestService();

            Subscribe();

            if (!_webSocket.IsAlive)
            {
                // The notice is started without being awaited, so false is returned at once.
                NotificationService.ShowNotificationAsync(new DradaLix.Platform.Models.Notification()
                {
                    Caption = Resources.MessageCaptionError,
                    Text = Resources.ChatNotAvailable,
                    Time = DateTime.Now
                });
                return false;
            }

            return true;
        }

        private void Subscribe()
        {
            // TrySetResult does nothing once the source is complete, so later opens do not throw.
            _webSocket.OnOpen += (sender, args) => { ConnectionCompletionSource?.TrySetResult(true); };
            _webSocket.OnMessage += WebSocketOnOnMessage;
            _webSocket.OnError += WebSocketOnOnError;

            _webSocket.Connect();

            // Attached once connected: a failed connect also raises OnClose, which would start the
            // next reconnect at once.
            _webSocket.OnClose += WebSocketOnOnClose;
        }

        private void Unsubscribe()
        {
            // Detaching stops a closed socket from reporting more messages, errors or a second
            // close, so each close leads to one reconnect.
            _webSocket.OnMessage -= WebSocketOnOnMessage;
            _webSocket.OnClose -= WebSocketOnOnClose;
            _webSocket.OnError -= WebSocketOnOnError;
        }

        private void WebSocketOnOnClose(object sender, CloseEventArgs e)
        {
            // Handlers are removed before the owner is told, because the owner may build a new
            // socket straight away.
            Unsubscribe();
            SocketClosedEventHandler?.Invoke();
        }

        private void WebSocketOnOnError(object sender, ErrorEventArgs e)
        {
            // An error before any open completes the connection wait with false, and the sends
            // then stop at their ReadyState check.
            ConnectionCompletionSource?.TrySetResult(false);
        }

        private void WebSocketOnOnMessage(object sender, MessageEventArgs e)
        {
            // Each message is parsed twice: first only to read Response.Action, then into the type
            // that action names. For example,
            // {"Response":{"Action":"join_room","users":[],"Messages":[]}} reaches the join_room
            // case. Any other action matches no case and is ignored.
            switch (JsonConvert
                .DeserializeObject<ResponseWraper<BasicResponse>>(e.Data).Response
                .Action)
            {
                case "initialize":
                {
                    _token = JsonConvert.DeserializeObject<ResponseWraper<InitializeResponse>>(e.Data).Response
                        .AccessToken;

                    return;
                }
                case "login":
                {
                    var response =
                        JsonConvert.DeserializeObject<ResponseWraper<LoginResponse>>(e.Data).Response;
                    // Rooms are published before login success, so listeners see the room list
                    // already filled.
                    OnRoomsGotedEventHandler?.Invoke(this, response);
                    LoginSuccessfulEventHandler?.Invoke();
                    return;
                }
                case "join_room":
                {
                    var response = JsonConvert.DeserializeObject<ResponseWraper<JoinRoomResponse>>(e.Data).Response;
                    OnJoinedToRoomEventHandler?.Invoke(this, response);
                    return;
                }
                case "kick_user":
                {
                    var response = JsonConvert.DeserializeObject<ResponseWraper<ResponseMessage>>(e.Data).Response
                        .Message;
                    OnKickMessageResponseEventHandler?.Invoke(this, response);
                    return;
                }
                case "new_message":
                {
                    var response = JsonConvert.DeserializeObject<ResponseWraper<NewMessageResponse>>(e.Data).Response;

                    OnNewMessageEventHandler?.Invoke(response.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// Waits for the connection; a socket that is not open (a failed connection or reconnect)
        /// sends nothing.
        /// </summary>
        public async Task LoginAsync(LoginRequest request)
        {
            // A call made right after Initialize is held here until the first connection attempt
            // ends.
            await ConnectionCompletionSource.Task;
            if (_webSocket.ReadyState != WebSocketState.Open)
                return;

            // Action is set explicitly because LoginRequest inherits it without a default, and the
            // stored token is always sent.
            _webSocket.Send(JsonConvert.SerializeObject(new LoginRequest()
            {
                Action = "login",
                NickName = request.NickName,
                Password = request.Password,
                AccessToken = _token
            }));
        }

        public async Task SendMessage(SendMessageRequest request)
        {
            await ConnectionCompletionSource.Task;
            if (_webSocket.ReadyState != WebSocketState.Open)
                return;

            // Action keeps its new_message default, and the stored token is sent in place of any
            // token on the request.
            _webSocket.Send(JsonConvert.SerializeObject(new SendMessageRequest()
            {
                NickName = request.NickName,
                AccessToken = _token,
                RoomId = request.RoomId,
                Instance = request.Instance
            }));
        }

        public async Task KickUser(string request)
        {
            await ConnectionCompletionSource.Task;
            if (_webSocket.ReadyState != WebSocketState.Open)
                return;

            // Action has to be set here because KickAUserRequest inherits it without a default.
            _webSocket.Send(JsonConvert.SerializeObject(new KickAUserRequest()
            {
                Action = "kick_user",
                NickName = request,
                AccessToken = _token
            }));
        }

        public async Task JoinRoom(int request)
        {
            await ConnectionCompletionSource.Task;
            if (_webSocket.ReadyState != WebSocketState.Open)
                return;

            // Only the room Id is sent; the room contents come back later as a join_room message,
            // not as this method's result.
            _webSocket.Send(JsonConvert.SerializeObject(new JoinRequest()
            {
                Action = "join_room",
                AccessToken = _token,
                Id = request
            }));
        }

        public async Task UpLoadFileAsync(string fileURL)
        {
            // Unlike the socket sends, this does not wait for the connection; it needs only the
            // REST helper and the stored token.
            if (_chatRestService != null)
            {
                await _chatRestService.Upload(fileURL, _token);
            }
        }
    }
}
