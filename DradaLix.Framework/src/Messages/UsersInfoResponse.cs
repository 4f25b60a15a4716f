using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Every user the manager may see.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class UsersInfoResponse : MessageWithId
    {
        #region Properties

        public List<UserInfo> UsersInfo { get; set; }

        #endregion
    }
}
