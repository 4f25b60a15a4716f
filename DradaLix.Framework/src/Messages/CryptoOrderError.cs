/*
 * Error report for an order that echoes the order details it carries and a text Message. It
 * derives from CryptoExecutionData rather than UserCryptoExecutionData, so it declares its own
 * UserName.
 */
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public class CryptoOrderError : CryptoExecutionData {
    #region Properties
    public string ClientOrderId { get; set; }
    public string Symbol { get; set; }
    public string UserName { get; set; }
    /// <summary>
    /// Type, side, time in force, prices, shares and IsHidden are nullable, so an error can be sent
    /// with any of them unset; a null value prints as an empty value in ToString.
    /// </summary>
    public CryptoOrderType? OrderType { get; set; }
    public CryptoOrderSide? Side { get; set; }
    public CryptoTimeInForce? TimeInForce { get; set; }
    public decimal? Price { get; set; }
    public decimal? StopPrice { get; set; }
    public decimal? Shares { get; set; }
    public string Exchange { get; set; }
    public string Method { get; set; }
    public bool? IsHidden { get; set; }
    public string Message { get; set; }
    #endregion

    #region Methods
    public override string ToString() {
      return "CryptoOrderError:: ClientOrderId: " + ClientOrderId +
             ",UserName: " + UserName + ", AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5},", "Side", Side, "OrderType", OrderType, "TimeInForce", TimeInForce) +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}, ", "Shares", Shares, "Price", Price, "StopPrice", StopPrice, "Exchange", Exchange, "Method", Method) +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}", "Time", Time, "ServerTime", ServerTime, "IsHidden", IsHidden);
    }
    #endregion
  }
}
