using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Changes a user's password; answered by RequestResult.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class PasswordChangeRequest : MessageWithId
    {
        #region Properties

        public string UserName { get; set; }

        public string NewPassword { get; set; }

        #endregion
    }
}
