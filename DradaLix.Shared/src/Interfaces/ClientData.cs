using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Base of the account-side data (account info, risk info, open updates).
    /// </summary>
    public abstract class ClientData : BaseMessage
    {
    }
}
