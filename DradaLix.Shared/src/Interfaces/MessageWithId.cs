using DradaLix.Interfaces;
using DradaLix.Interfaces.Messages;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// A request or a reply; the reply echoes the request's id.
    /// </summary>
    public abstract class MessageWithId : BaseMessage, IMessageWithId
    {
        #region Constructors

        protected MessageWithId()
        {
        }

        protected MessageWithId(int requestId)
        {
            RequestId = requestId;
        }

        #endregion

        public int RequestId { get; set; }
    }
}
