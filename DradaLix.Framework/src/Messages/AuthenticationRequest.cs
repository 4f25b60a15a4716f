using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Sent by TryConnect on the session channel to sign the user in.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class AuthenticationRequest : BaseMessage
    {
        #region Properties

        public string UserName { get; set; }

        public string Password { get; set; }

        public DeviceType DeviceType { get; set; }

        #endregion
    }
}
