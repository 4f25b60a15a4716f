using System.Collections.Generic;
using System.Linq;
using DradaLix.Framework;
using DradaLix.NetworkCommunication.Messages;

namespace DradaLix.Session
{
    /// <summary>
    /// Hands each received packet to the client of the packet's channel, and to no other.
    /// </summary>
    internal sealed class PacketRouter
    {
        #region Fields

        private readonly Dictionary<byte, BaseDataClient> _clientsByChannel;

        #endregion

        #region Constructors

        public PacketRouter(IEnumerable<BaseDataClient> clients)
        {
            _clientsByChannel = clients.ToDictionary(client => client.Channel);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false when no client owns the packet's channel.
        /// </summary>
        public bool Route(Packet packet)
        {
            if (!_clientsByChannel.TryGetValue(packet.Channel, out var client))
            {
                return false;
            }

            client.ProcessMessage(packet.Message);
            return true;
        }

        #endregion
    }
}
