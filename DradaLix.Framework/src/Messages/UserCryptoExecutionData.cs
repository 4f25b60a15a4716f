/*
 * Adds a user name to crypto trading data, as an abstract base for user-specific execution
 * messages.
 */
namespace DradaLix.Framework.Messages
{
    public abstract class UserCryptoExecutionData : CryptoTradingData
    {
        public string UserName { get; set; }
    }
}
