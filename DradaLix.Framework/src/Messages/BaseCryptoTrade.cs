/*
 * Abstract trade message carrying the order's symbol, side, type and time in force, with entry and
 * executed prices and quantities plus remaining shares. CryptoOrderStatusInfo copies these through
 * SetBaseTradeFields and stores EntryPrice as its Price.
 */
using DradaLix.Shared;
using DradaLix.Utilities.PackageRegistration;
using Newtonsoft.Json;

namespace DradaLix.Framework.Messages {
  public abstract class BaseCryptoTrade : UserCryptoExecutionData {
    #region Properties
    public string Symbol { get; set; }
    public CryptoOrderSide Side { get; set; }
    public CryptoOrderType OrderType { get; set; }
    public CryptoTimeInForce TimeInForce { get; set; }
    public decimal EntryPrice { get; set; }
    public decimal ExecPrice { get; set; }
    public decimal EntryShares { get; set; }
    public decimal ExecShares { get; set; }
    public decimal RemainShares { get; set; }
    public string Exchange { get; set; }
    public string Method { get; set; }
    #endregion
  }
}
