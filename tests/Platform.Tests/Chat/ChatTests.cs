/*
 * Runs the chat client classes against an in-process ChatServerHost on a free loopback port, fed a
 * chat file of two users and two rooms written to a temporary folder. The constructor points the
 * chat settings' connection string and upload URL at that server, so models and services built in
 * a test reach it, and Dispose stops the server and deletes the folder. Each test subscribes to a
 * service event through Next, which turns the first raised value into a task, and then awaits it
 * under the ten-second Timeout. Notifications are collected in a list, so tests can check which
 * notice appeared and how often.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ChatServer;
using DradaLix.Platform.Models;
using Platform.Localization.Properties;
using Platform.Shared.Services;
using Platform.Wpf.Chat.APIMessages.Requests;
using Platform.Wpf.Chat.APIMessages.Responces.Models;
using Platform.Wpf.Chat.Models;
using Platform.Wpf.Chat.Services;
using Xunit;
using ChatSettings = Platform.Wpf.Chat.Properties.Settings;

namespace Platform.Tests.Chat
{
    /// <summary>
    /// The chat (018's ChatManagementModel and ChatService) against the chat server stand-in on a free
    /// loopback port. The model's room updates go through the WPF dispatcher, which does not run here,
    /// so rooms and messages are read from the service's events.
    /// </summary>
    public sealed class ChatTests : IDisposable
    {
        /// <summary>
        /// Every event wait is bounded by this, so an event that never comes fails the test with a
        /// timeout instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// A GUID in the name gives each test instance its own folder for the chat file and the
        /// uploaded report.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "chat-tests-" + Guid.NewGuid().ToString("N"));
        private readonly ChatServerHost _server;
        private readonly RecordingNotificationService _notifications = new RecordingNotificationService();

        public ChatTests()
        {
            Directory.CreateDirectory(_folder);
            var chatFile = Path.Combine(_folder, "chat.json");
            // Tests depend on these values: trader has Id 1 and is not a moderator, admin has Id 2
            // and is one, and rooms 7 and 9 are listed in this order.
            File.WriteAllText(chatFile, @"{
                ""Users"": [
                    { ""Id"": 1, ""NickName"": ""trader"", ""Password"": ""secret"", ""IsModerator"": false },
                    { ""Id"": 2, ""NickName"": ""admin"", ""Password"": ""root"", ""IsModerator"": true } ],
                ""Rooms"": [ { ""Id"": 7, ""Name"": ""General"" }, { ""Id"": 9, ""Name"": ""Crypto"" } ] }");
            // Port 0 lets the server take a free port, which its ConnectionString and UploadUrl
            // then carry.
            _server = new ChatServerHost(chatFile, 0);
            // The settings object is shared, so each test's constructor rewrites both entries
            // before the test reads them.
            ChatSettings.Default["ChatConnectionString"] = _server.ConnectionString;
            ChatSettings.Default["ChatUploadUrl"] = _server.UploadUrl;
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task LoginThroughTheModelListsTheServersRooms()
        {
            var chat = new ChatService(_notifications);
            // The handler is attached before login, so the rooms answer cannot arrive before
            // anyone listens for it.
            var rooms = Next<LoginResponse>(h => chat.OnRoomsGotedEventHandler += (s, r) => h(r));
            var model = new ChatManagementModel(chat);

            Assert.True(model.InitializeChat());
            await model.Login("trader", "secret");
            var response = await rooms.WaitAsync(Timeout);

            Assert.Equal(new[] { "General", "Crypto" }, response.Rooms.Select(r => r.Name));
            Assert.Equal(new[] { 7, 9 }, response.Rooms.Select(r => r.Id));
        }

        [Fact]
        public void UnreachableServerShowsTheNoticeAndDoesNotReconnect()
        {
            // The probed port was released again, so nothing listens on it and the connection
            // attempt fails.
            ChatSettings.Default["ChatConnectionString"] = $"ws://127.0.0.1:{FreePort()}/";
            var model = new ChatManagementModel(new ChatService(_notifications));

            Assert.False(model.InitializeChat());
            // Single also fails if a second notice was shown, for example by a further connection
            // attempt.
            var notice = Assert.Single(_notifications.Shown);
            Assert.Equal(Resources.ChatNotAvailable, notice.Text);
        }

        [Fact]
        public async Task SentMessageComesBackInTheJoinedRoom()
        {
            var chat = await LoggedIn("trader", "secret");
            var joined = Next<JoinRoomResponse>(h => chat.OnJoinedToRoomEventHandler += (s, r) => h(r));

            await chat.JoinRoom(7);
            var room = await joined.WaitAsync(Timeout);
            Assert.Equal(new[] { "trader" }, room.users);
            Assert.Empty(room.Messages);

            // Attached after the join completes, so the first message seen is the one sent below.
            var received = Next<Message>(h => chat.OnNewMessageEventHandler += h);
            await chat.SendMessage(new SendMessageRequest { NickName = "trader", Instance = "hello", RoomId = 7 });
            var message = await received.WaitAsync(Timeout);

            // UserId 1 is trader's Id from the chat file.
            Assert.Equal(("hello", 7, "trader", 1), (message.Instance, message.RoomId, message.NickName, message.UserId));
        }

        [Fact]
        public async Task ModeratorKicksAUserWhoseSocketThenCloses()
        {
            var admin = await LoggedIn("admin", "root");
            var trader = await LoggedIn("trader", "secret");
            // Both handlers are attached before the kick, since the answer and the socket close
            // can arrive at any time after it.
            var closed = Next<bool>(h => trader.SocketClosedEventHandler += () => h(true));
            var answer = Next<string>(h => admin.OnKickMessageResponseEventHandler += (s, text) => h(text));

            await admin.KickUser("trader");

            Assert.Equal("trader was kicked.", await answer.WaitAsync(Timeout));
            Assert.True(await closed.WaitAsync(Timeout));
        }

        [Fact]
        public async Task AMessageAfterTheServerWentAndTheReconnectFailedSendsNothing()
        {
            var chat = await LoggedIn("trader", "secret");
            var model = new ChatManagementModel(chat);
            var closed = Next<bool>(h => chat.SocketClosedEventHandler += () => h(true));

            // Stopping the server closes the client's socket; after that exactly one unavailable
            // notice is expected, and the send below must complete without throwing.
            _server.Dispose();
            await closed.WaitAsync(Timeout);

            Assert.Equal(Resources.ChatNotAvailable, Assert.Single(_notifications.Shown).Text);
            await chat.SendMessage(new SendMessageRequest { NickName = "trader", Instance = "hello", RoomId = 7 });
        }

        [Fact]
        public async Task UploadedFileIsAnnouncedInTheRoom()
        {
            var chat = await LoggedIn("trader", "secret");
            var joined = Next<JoinRoomResponse>(h => chat.OnJoinedToRoomEventHandler += (s, r) => h(r));
            await chat.JoinRoom(9);
            await joined.WaitAsync(Timeout);
            var path = Path.Combine(_folder, "report.txt");
            File.WriteAllText(path, "some text");

            var received = Next<Message>(h => chat.OnNewMessageEventHandler += h);
            await chat.UpLoadFileAsync(path);
            var message = await received.WaitAsync(Timeout);

            // The file is announced as a message of the server's file type in room 9, the room
            // joined above, under the uploader's nickname.
            Assert.Equal((ChatServerCore.FileMessageType, 9, "trader"), (message.Type, message.RoomId, message.NickName));
        }

        #region Helpers

        /// <summary>
        /// Connects with the server's string directly, not through the settings, and returns only
        /// once the rooms response arrives, which marks the login as done.
        /// </summary>
        private async Task<ChatService> LoggedIn(string nickName, string password)
        {
            var chat = new ChatService(_notifications);
            var rooms = Next<LoginResponse>(h => chat.OnRoomsGotedEventHandler += (s, r) => h(r));
            Assert.True(chat.Initialize(_server.ConnectionString));
            await chat.LoginAsync(new LoginRequest { NickName = nickName, Password = password });
            await rooms.WaitAsync(Timeout);
            return chat;
        }

        private static Task<T> Next<T>(Action<Action<T>> subscribe)
        {
            // Continuations run asynchronously, so the awaiting test does not resume on the thread
            // raising the event.
            var next = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // TrySetResult ignores later raises, so only the first value counts.
            subscribe(value => next.TrySetResult(value));
            return next.Task;
        }

        private static int FreePort()
        {
            // Port 0 makes the system assign a free port, read back before the listener is
            // stopped.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Collects notices from both the synchronous and asynchronous paths into one list.
        /// </summary>
        private sealed class RecordingNotificationService : INotificationService
        {
            public List<Notification> Shown { get; } = new List<Notification>();

            public void ShowNotification(Notification notification)
            {
                Shown.Add(notification);
            }

            public Task ShowNotificationAsync(Notification notification)
            {
                Shown.Add(notification);
                return Task.CompletedTask;
            }
        }

        #endregion
    }
}
