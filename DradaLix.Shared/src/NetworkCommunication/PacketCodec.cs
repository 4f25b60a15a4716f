using System;
using System.IO;
using DradaLix.Interfaces;
using DradaLix.NetworkCommunication.Messages;
using DradaLix.Shared.MessageProcessing;
using DradaLix.Utilities.PackageRegistration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DradaLix.NetworkCommunication
{
    /// <summary>
    /// Encodes a message with its channel into one JSON text and decodes such a text back to the
    /// exact message class it was made from. The same codec serves the client and a server:
    /// <c>{"Channel":8,"Type":"DradaLix.Framework.Messages.CryptoTrade","Message":{...}}</c>.
    /// </summary>
    public sealed class PacketCodec
    {
        #region Constants

        public const string ChannelField = "Channel";

        public const string TypeField = "Type";

        public const string MessageField = "Message";

        #endregion

        #region Constructors

        public PacketCodec(PacketTypeRegistry registry)
        {
            Registry = registry ?? throw new ArgumentNullException(nameof(registry));
        }

        #endregion

        #region Properties

        public PacketTypeRegistry Registry { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Throws when the message's runtime type is not a registered packet class, since the
        /// other side could not decode it.
        /// </summary>
        public string Encode(byte channel, BaseMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var type = message.GetType();
            if (!Registry.IsRegistered(type))
            {
                throw new NotSupportedException($"{type.FullName} is not a registered packet class.");
            }

            var packet = new JObject
            {
                [ChannelField] = channel,
                [TypeField] = PacketTypeRegistry.GetPacketTypeName(type),
                [MessageField] = MessageSerializer.ToJson(message)
            };

            return packet.ToString(Formatting.None);
        }

        public string Encode(Packet packet)
        {
            return Encode(packet.Channel, packet.Message);
        }

        /// <summary>
        /// Throws InvalidDataException for a text that is not a packet or names an unknown class.
        /// </summary>
        public Packet Decode(string text)
        {
            JObject packet;
            try
            {
                packet = MessageSerializer.Parse(text);
            }
            catch (JsonException exception)
            {
                throw new InvalidDataException("The packet is not a JSON object.", exception);
            }

            var channel = packet[ChannelField];
            var typeName = (string)packet[TypeField];
            var message = packet[MessageField];
            if (channel == null || typeName == null || message == null)
            {
                throw new InvalidDataException("The packet lacks its channel, type or message.");
            }

            if (!Registry.TryGetType(typeName, out var type))
            {
                throw new InvalidDataException($"Unknown packet class {typeName}.");
            }

            try
            {
                return new Packet((byte)channel, MessageSerializer.FromJson(message, type));
            }
            catch (Exception exception) when (exception is JsonException
                                              || exception is ArgumentException
                                              || exception is InvalidCastException
                                              || exception is OverflowException)
            {
                throw new InvalidDataException($"The packet of {typeName} does not decode.", exception);
            }
        }

        #endregion
    }
}
