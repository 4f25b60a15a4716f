namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Base for messages that belong to a user; the status view copies UserName from it.
    /// </summary>
    public abstract class UserFuturesExecutionData : FuturesTradingData
    {
        /// <summary>
        /// name of assigned user, not the one who is generating this message
        /// </summary>
        public string UserName { get; set; }
    }
}
