/*
 * Abstract order message that adds only a client order id to UserFuturesExecutionData.
 */
namespace DradaLix.Framework.Messages
{
    public abstract class BaseFuturesOrder : UserFuturesExecutionData
    {
        public string ClientOrderId { get; set; }
    }
}
