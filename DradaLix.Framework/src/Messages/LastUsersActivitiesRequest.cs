using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Asks for the last activities of the users.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class LastUsersActivitiesRequest : MessageWithId
    {

    }
}
