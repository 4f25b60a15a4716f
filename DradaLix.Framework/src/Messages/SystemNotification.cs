using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// A notice from the server to the user.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class SystemNotification : BaseMessage
    {
        #region Properties

        public byte Channel { get; set; }

        public int NotificationCode { get; set; }

        public string Text { get; set; }

        #endregion
    }
}
