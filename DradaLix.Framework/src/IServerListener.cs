using DradaLix.Interfaces;

namespace DradaLix.Framework
{
    /// <summary>
    /// A part that receives the messages a server sends on a channel.
    /// </summary>
    public interface IServerListener
    {
        /// <summary>
        /// Returns false when the listener has no action for the message's runtime type.
        /// </summary>
        bool ProcessMessage(BaseMessage message);
    }
}
