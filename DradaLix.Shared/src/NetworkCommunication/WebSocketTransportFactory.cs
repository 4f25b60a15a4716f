/*
 * Holds the settings for WebSocket transports and builds a new WebSocketTransport from Protocol
 * and Codec on each CreateTransport call, keeping the latest one as CurrentTransport. The
 * constructor rejects a null codec with ArgumentNullException, so every transport gets a codec.
 * CurrentTransport is null until the first call, and each call replaces the reference to the
 * previous transport.
 */
using System;
using DradaLix.NetworkCommunication.Interfaces;
using DradaLix.Shared.Enums;

namespace DradaLix.NetworkCommunication
{
    /// <summary>
    /// Makes WebSocket transports that carry JSON packets.
    /// </summary>
    public sealed class WebSocketTransportFactory : ITransportFactory
    {
        #region Constructors

        public WebSocketTransportFactory(
            ConnectionProtocol protocol,
            PacketSerializationOption serializationOption,
            PacketCodec codec)
        {
            Protocol = protocol;
            SerializationOption = serializationOption;
            Codec = codec ?? throw new ArgumentNullException(nameof(codec));
        }

        #endregion

        #region Properties

        public ConnectionProtocol Protocol { get; }

        public PacketSerializationOption SerializationOption { get; }

        public PacketCodec Codec { get; }

        public ITransport CurrentTransport { get; private set; }

        #endregion

        #region Methods

        public ITransport CreateTransport()
        {
            CurrentTransport = new WebSocketTransport(Protocol, Codec);
            return CurrentTransport;
        }

        #endregion
    }
}
