using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Changes a user; answered by RequestResult.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class UserInfoUpdateRequest : MessageWithId
    {
        #region Properties

        public UserInfo UserInfo { get; set; }

        #endregion
    }
}
