using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Asks for a manager list: 1 all users, 2 all account names, 3 all account links.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class ManagerRequest : MessageWithId
    {
        #region Properties

        public byte InfoType { get; set; }

        #endregion
    }
}
