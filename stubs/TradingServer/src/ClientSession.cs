// Stand-in for the trading server: one connected client (one DradaLixSession) as the server sees it.

using System;
using System.Collections.Generic;
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace TradingServer
{
    /// <summary>
    /// A connected client: who logged in on it, which channels it was granted, what it subscribed,
    /// and how to send it a message or a channel's server state.
    /// </summary>
    internal sealed class ClientSession
    {
        #region Fields

        private readonly Action<byte, BaseMessage> _send;
        private readonly Action<byte, ServerState> _sendState;

        #endregion

        #region Constructors

        public ClientSession(Action<byte, BaseMessage> send, Action<byte, ServerState> sendState)
        {
            _send = send;
            _sendState = sendState;
        }

        #endregion

        #region Properties

        /// <summary>The logged-in user, null before a successful login.</summary>
        public UserState User { get; set; }

        public HashSet<byte> Channels { get; } = new HashSet<byte>();

        /// <summary>Subscribed data types (as a number) per market data channel and symbol.</summary>
        public Dictionary<(byte Channel, string Symbol), long> Subscriptions { get; } = new Dictionary<(byte Channel, string Symbol), long>();

        /// <summary>The exchange each crypto subscription was made with, echoed on its data.</summary>
        public Dictionary<(byte Channel, string Symbol), string> Exchanges { get; } = new Dictionary<(byte Channel, string Symbol), string>();

        #endregion

        #region Methods

        public void Send(byte channel, BaseMessage message)
        {
            _send(channel, message);
        }

        public void SendState(byte channel, ServerState state)
        {
            _sendState(channel, state);
        }

        #endregion
    }
}
