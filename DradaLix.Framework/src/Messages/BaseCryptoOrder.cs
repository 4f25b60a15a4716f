/*
 * Abstract base for user order messages that adds a ClientOrderId.
 */
namespace DradaLix.Framework.Messages {
  public abstract class BaseCryptoOrder : UserCryptoExecutionData {
    #region Properties
    public string ClientOrderId { get; set; }
    #endregion
  }
}
