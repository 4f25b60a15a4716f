using DradaLix.Interfaces;

namespace DradaLix.NetworkCommunication.Messages
{
    /// <summary>
    /// One message on the wire together with the channel it travels on.
    /// </summary>
    public sealed class Packet
    {
        #region Constructors

        public Packet(byte channel, BaseMessage message)
        {
            Channel = channel;
            Message = message;
        }

        #endregion

        #region Properties

        public byte Channel { get; }

        public BaseMessage Message { get; }

        #endregion
    }
}
