namespace DradaLix.Interfaces
{
    /// <summary>
    /// Root of every message exchanged with the server.
    /// </summary>
    public abstract class BaseMessage
    {
        /// <summary>
        /// Member-wise copy of the runtime type: value fields are copied, referenced objects are
        /// shared with the original.
        /// </summary>
        public virtual BaseMessage ShallowCopy()
        {
            return (BaseMessage)MemberwiseClone();
        }
    }
}
