namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

    /// <summary>
    /// Asks for the last activities of the users.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class LastUsersActivitiesRequest : MessageWithId
    {

    }
}
