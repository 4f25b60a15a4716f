using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The state of the server behind the channel it arrives on.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class ServerStateNotification : BaseMessage
    {
        #region Properties

        public ServerState State { get; set; }

        #endregion
    }
}
