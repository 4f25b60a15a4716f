using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The user is signed in; sent on the session channel and on each channel the user may use.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class AuthenticationSuccessResponse : BaseMessage
    {
        #region Properties

        public UserInfo UserInfo { get; set; }

        #endregion
    }
}
