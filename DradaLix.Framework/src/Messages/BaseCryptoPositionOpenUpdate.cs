/*
 * Abstract base for position open updates, carrying the new Open value, the last price and the
 * update reason.
 */
using DradaLix.Shared;

namespace DradaLix.Framework.Messages {
  public abstract class BaseCryptoPositionOpenUpdate : CryptoExecutionData {
    #region Properties
    public decimal Open { get; set; }
    public decimal LastPrice { get; set; }
    public CryptoOpenUpdateReason OpenUpdateReason { get; set; }
    #endregion
  }
}
