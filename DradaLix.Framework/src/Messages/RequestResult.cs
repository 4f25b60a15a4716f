using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// The outcome of a request that has no reply of its own.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class RequestResult : MessageWithId
    {
        #region Properties

        public RequestResultType RequestResultType { get; set; }

        public string Message { get; set; }

        #endregion
    }
}
