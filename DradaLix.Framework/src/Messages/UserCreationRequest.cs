using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Creates a user; answered by RequestResult.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class UserCreationRequest : MessageWithId
    {
        #region Properties

        public UserInfo UserInfo { get; set; }

        #endregion
    }
}
