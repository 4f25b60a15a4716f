/*
 * Abstract historical data message; the public constructor uses request id 0, and derived types
 * may pass another.
 */
namespace DradaLix.Framework.Messages {
  public abstract class CryptoHistoricalData : MessageWithId {
    #region Constructors
    public CryptoHistoricalData() : base(0) { }

    protected CryptoHistoricalData(int requestId) : base(requestId) { }
    #endregion
  }
}
