using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The user could not be signed in.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class AuthenticationFailedResponse : BaseMessage
    {
        #region Properties

        public string Message { get; set; }

        public string FailedReason { get; set; }

        #endregion
    }
}
