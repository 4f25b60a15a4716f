// Stand-in for the chat server: what it answers. Every frame it sends is {"Response":{"Action":...}};
// refusals go out as the action "error", which the chat client ignores.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace ChatServer
{
    /// <summary>
    /// The chat's state and rules: logins checked against the users, the rooms with their message
    /// history, joined sessions, kicks by moderators and uploaded files, which are announced in the
    /// uploader's room as messages of <see cref="FileMessageType"/>.
    /// </summary>
    public sealed class ChatServerCore
    {
        #region Constants

        public const int TextMessageType = 0;
        public const int FileMessageType = 1;

        #endregion

        #region Fields

        private readonly object _gate = new object();
        private readonly ChatFile _file;
        private readonly List<ChatSession> _sessions = new List<ChatSession>();
        private readonly Dictionary<int, List<ChatMessage>> _history = new Dictionary<int, List<ChatMessage>>();
        private readonly List<StoredFile> _files = new List<StoredFile>();
        private int _lastMessageId;

        #endregion

        #region Constructors

        public ChatServerCore(ChatFile file)
        {
            _file = file;
            foreach (var room in file.Rooms)
            {
                _history[room.Id] = new List<ChatMessage>();
            }
        }

        #endregion

        #region Connections

        public void Connect(ChatSession session)
        {
            lock (_gate)
            {
                _sessions.Add(session);
            }
        }

        public void Disconnect(ChatSession session)
        {
            lock (_gate)
            {
                _sessions.Remove(session);
            }
        }

        /// <summary>
        /// One text frame from the client. The connection's token goes out, unasked, in front of its
        /// first answer: a frame pushed as soon as the socket opens reaches websocket-sharp while it is
        /// still opening, and on .NET it then throws (it hands that frame on with delegate BeginInvoke).
        /// </summary>
        public void Receive(ChatSession session, string text)
        {
            var request = JsonConvert.DeserializeObject<ChatRequest>(text);
            lock (_gate)
            {
                if (!session.TokenSent)
                {
                    session.Send(Frame(new { Action = "initialize", AccessToken = session.Token }));
                    session.TokenSent = true;
                }

                if (request.Action == "login")
                {
                    Login(session, request);
                    return;
                }

                if (session.User == null)
                {
                    session.Send(Error("Log in first."));
                    return;
                }

                switch (request.Action)
                {
                    case "join_room":
                        JoinRoom(session, request.Id);
                        return;
                    case "new_message":
                        AddMessage(session, request.RoomId, request.Instance, TextMessageType);
                        return;
                    case "kick_user":
                        Kick(session, request.NickName);
                        return;
                    default:
                        session.Send(Error($"Unknown action '{request.Action}'."));
                        return;
                }
            }
        }

        #endregion

        #region Actions

        private void Login(ChatSession session, ChatRequest request)
        {
            var user = _file.Users.FirstOrDefault(u => string.Equals(u.NickName, request.NickName, StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != request.Password)
            {
                session.Send(Error("Wrong nick name or password."));
                return;
            }

            session.User = user;
            session.RoomId = null;
            session.Send(Frame(new { Action = "login", Rooms = _file.Rooms.Select(r => new { r.Name, r.Id }) }));
        }

        /// <summary>
        /// The joiner gets the room's users and history.
        /// </summary>
        private void JoinRoom(ChatSession session, int roomId)
        {
            if (!_history.TryGetValue(roomId, out var messages))
            {
                session.Send(Error($"There is no room {roomId}."));
                return;
            }

            session.RoomId = roomId;
            var users = _sessions.Where(s => s.RoomId == roomId).Select(s => s.User.NickName).Distinct().ToList();
            session.Send(Frame(new { Action = "join_room", username = session.User.NickName, users, Messages = messages }));
        }

        /// <summary>
        /// Stores the message under the sender's own nick name and sends it to everyone in the room.
        /// </summary>
        private void AddMessage(ChatSession session, int roomId, string instance, int type)
        {
            if (session.RoomId != roomId)
            {
                session.Send(Error($"Join room {roomId} before writing to it."));
                return;
            }

            var message = new ChatMessage
            {
                Id = ++_lastMessageId,
                RoomId = roomId,
                UserId = session.User.Id,
                NickName = session.User.NickName,
                Instance = instance,
                Sent = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture),
                Type = type
            };
            _history[roomId].Add(message);

            var frame = Frame(new { Action = "new_message", Message = message });
            foreach (var member in _sessions.Where(s => s.RoomId == roomId))
            {
                member.Send(frame);
            }
        }

        /// <summary>
        /// A moderator disconnects every connection logged in under the nick name.
        /// </summary>
        private void Kick(ChatSession session, string nickName)
        {
            if (!session.User.IsModerator)
            {
                session.Send(Frame(new { Action = "kick_user", Message = "Only a moderator may kick users." }));
                return;
            }

            var kicked = _sessions.Where(s => s.User != null && string.Equals(s.User.NickName, nickName, StringComparison.OrdinalIgnoreCase)).ToList();
            if (kicked.Count == 0)
            {
                session.Send(Frame(new { Action = "kick_user", Message = $"{nickName} is not in the chat." }));
                return;
            }

            foreach (var target in kicked)
            {
                target.Send(Frame(new { Action = "kick_user", Message = $"You were kicked by {session.User.NickName}." }));
                target.Close();
                _sessions.Remove(target);
            }

            session.Send(Frame(new { Action = "kick_user", Message = $"{nickName} was kicked." }));
        }

        #endregion

        #region Uploads

        /// <summary>
        /// Keeps a file posted with a session's token and announces it in that session's room. Returns
        /// null when no connection holds the token.
        /// </summary>
        public StoredFile Upload(string token, string name, byte[] content)
        {
            lock (_gate)
            {
                var session = _sessions.FirstOrDefault(s => s.Token == token);
                if (session == null)
                {
                    return null;
                }

                var file = new StoredFile { Id = _files.Count + 1, Name = name, Size = content.Length, Owner = session.User?.NickName, Content = content };
                _files.Add(file);

                if (session.User != null && session.RoomId != null)
                {
                    AddMessage(session, session.RoomId.Value, name, FileMessageType);
                }

                return file;
            }
        }

        #endregion

        #region Frames

        private static string Frame(object response)
        {
            return JsonConvert.SerializeObject(new { Response = response });
        }

        private static string Error(string text)
        {
            return Frame(new { Action = "error", Message = text });
        }

        #endregion
    }

    /// <summary>
    /// Any request the client sends; each action fills its own fields.
    /// </summary>
    public sealed class ChatRequest
    {
        public string Action { get; set; }
        public string AccessToken { get; set; }
        public string NickName { get; set; }
        public string Password { get; set; }
        public string Instance { get; set; }
        public int RoomId { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// A message as the client reads it.
    /// </summary>
    public sealed class ChatMessage
    {
        public int Id { get; set; }
        public int RoomId { get; set; }
        public int UserId { get; set; }
        public string NickName { get; set; }
        public string Instance { get; set; }
        public string Sent { get; set; }
        public int Type { get; set; }
    }

    /// <summary>
    /// An uploaded file; the upload's reply is this object without the content.
    /// </summary>
    public sealed class StoredFile
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public string Owner { get; set; }

        [JsonIgnore]
        public byte[] Content { get; set; }
    }
}
