/*
 * Sits between the chat UI and ChatService. It forwards user actions (login, send, kick, join,
 * upload) to the service and turns the service's events into changes to Rooms and SelectedRoom on
 * the UI thread. The constructor reads the server address and hooks the service events. When the
 * socket closes, InitializeChat runs again, so the connection is rebuilt for as long as the model
 * lives. InitializeChat must be called once to make the first connection before any request can go
 * out.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using DynamicData;
using Platform.Wpf.Chat.APIMessages.Requests;
using Platform.Wpf.Chat.APIMessages.Responces.Models;
using Platform.Wpf.Chat.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Platform.Wpf.Chat.Models
{
    /// <summary>
    /// NonShared makes MEF build a fresh model for each import, and with it its own NonShared
    /// ChatService.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ChatManagementModel))]
    public class ChatManagementModel : ReactiveObject
    {
        private readonly ChatService _chatService;

        /// <summary>
        /// Raised after a login reply once the rooms have been filled, because the service
        /// publishes rooms first and InitializeRoom blocks on the dispatcher.
        /// </summary>
        public event Action ChatLoginSuccessful;
        private readonly string connectionString;

        [Reactive] public ObservableCollection<RoomModel> Rooms { get; set; }

        public string NickName { get; set; }

        /// <summary>
        /// Target of every incoming message and join_room refresh, so it must be set before those
        /// arrive.
        /// </summary>
        [Reactive] public RoomModel SelectedRoom { get; set; }

        /// <summary>
        /// The chat server's address comes from the ChatConnectionString setting.
        /// </summary>
        [ImportingConstructor]
        public ChatManagementModel(ChatService chatService)
        {
            _chatService = chatService;
            connectionString = Properties.Settings.Default.ChatConnectionString;
            Rooms = new ObservableCollection<RoomModel>();
            Subscriptions();
        }

        private void Subscriptions()
        {
            _chatService.OnJoinedToRoomEventHandler += (sender, response) =>
            {
                UpdateRoom(response);
            };

            _chatService.OnRoomsGotedEventHandler += (sender, list) =>
            {
                InitializeRoom(list);
            };

            _chatService.OnNewMessageEventHandler += AddNewMessage;
            _chatService.LoginSuccessfulEventHandler += () =>
            {
                ChatLoginSuccessful?.Invoke();
            };

            _chatService.SocketClosedEventHandler += ChatServiceOnSocketClosedEventHandler;
        }

        private void ChatServiceOnSocketClosedEventHandler()
        {
            // Builds a new socket; the old socket's handlers were already removed in ChatService
            // before this event fired.
            InitializeChat();
        }

        public bool InitializeChat()
        {
            return _chatService.Initialize(connectionString);
        }

        private void AddNewMessage(Message obj)
        {
            // Service events may arrive off the UI thread, so bound collections are changed
            // through the dispatcher, and Invoke waits until the change is done.
            Application.Current.Dispatcher.Invoke(() =>
            {
                SelectedRoom.Messages.Add(obj);
            });
        }

        private void UpdateRoom(JoinRoomResponse response)
        {
            // A reply without a message list leaves the selected room as it was.
            if (response.Messages == null)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Clearing first makes the room show exactly the server's lists instead of
                // appending to old ones.
                SelectedRoom.Users.Clear();
                SelectedRoom.Messages.Clear();
                SelectedRoom.Users.AddRange(response.users);
                SelectedRoom.Messages.AddRange(response.Messages);
            });
        }

        public void InitializeRoom(LoginResponse response)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The list is rebuilt on each login reply, so a repeat login does not duplicate
                // rooms; the old RoomModels and their message lists are dropped.
                Rooms.Clear();
                foreach (var room in response.Rooms)
                {
                    Rooms.Add(new RoomModel() {Name = room.Name, Id = room.Id});
                }
            });
        }

        public async Task Login(string nickName, string password)
        {
            await _chatService.LoginAsync(new LoginRequest() { NickName = nickName, Password = password});
        }

        public async Task SendMessage(SendMessageRequest request)
        {
            // Only Instance and RoomId come from the request. The sender name comes from this
            // model's NickName, and the service fills in the token.
            await _chatService.SendMessage(new SendMessageRequest()
            {
                NickName = NickName, Instance = request.Instance, RoomId = request.RoomId
            });
        }

        public async Task KickUser(string request)
        {
           await _chatService.KickUser(request);
        }

        public async Task JoinRoom(int selectedRoomId)
        {
           await _chatService.JoinRoom(selectedRoomId);

        }

        public async Task UpLoadFileAsync(string fileURL)
        {
            // Nothing is uploaded before the first InitializeChat, since the service creates its
            // REST helper only in Initialize.
            await _chatService.UpLoadFileAsync(fileURL);
        }
    }
}
