namespace DradaLix.Framework.Messages
{
    using System.Composition;
    using DradaLix.Shared.Attributes;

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
