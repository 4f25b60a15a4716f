namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Adds ClientOrderId to the user execution fields that order messages share.
    /// </summary>
    public abstract class BaseEquityOrder : UserExecutionData
    {
        /// <summary>
        /// Gets or sets client order id.
        /// </summary>
        public string ClientOrderId { get; set; }
    }
}
