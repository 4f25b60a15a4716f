using System;
using DradaLix.Interfaces;
using DradaLix.NetworkCommunication.Messages;

namespace DradaLix.NetworkCommunication.Interfaces
{
    /// <summary>
    /// One connection to the server that carries the packets of every channel.
    /// </summary>
    public interface ITransport : IDisposable
    {
        bool IsConnected { get; }

        /// <summary>
        /// Opens the connection; throws when the server cannot be reached.
        /// </summary>
        void Connect(string host, int port);

        void Disconnect();

        /// <summary>
        /// Throws when the connection is not open.
        /// </summary>
        void Send(byte channel, BaseMessage message);

        IObservable<Packet> OnPacketReceived { get; }

        /// <summary>
        /// Fires once when an open connection closes, whichever side closed it.
        /// </summary>
        IObservable<Exception> OnError { get; }

        IObservable<bool> OnConnectionChanged { get; }
    }
}
