// Stand-in for the chat server: one client connection.

using System;

namespace ChatServer
{
    /// <summary>
    /// One web socket connection: its token (used by uploads), the user once logged
    /// in, and the room it joined last. Frames go out through <see cref="Send"/>; <see cref="Close"/>
    /// ends the connection after the frames already queued.
    /// </summary>
    public sealed class ChatSession
    {
        #region Fields

        private readonly Action<string> _send;
        private readonly Action _close;

        #endregion

        #region Constructors

        public ChatSession(Action<string> send, Action close)
        {
            _send = send;
            _close = close;
        }

        #endregion

        #region Properties

        public string Token { get; } = Guid.NewGuid().ToString("N");

        public bool TokenSent { get; set; }

        public ChatUser User { get; set; }

        public int? RoomId { get; set; }

        #endregion

        #region Methods

        public void Send(string frame)
        {
            _send(frame);
        }

        public void Close()
        {
            _close();
        }

        #endregion
    }
}
