/*
 * Abstract position snapshot shared by position messages: symbol, exchange, side and quantity,
 * plus price, open values, commission and the latest quote and print prices, all as decimals on
 * top of CryptoTradingData.
 */
using DradaLix.Shared;
using DradaLix.Utilities.PackageRegistration;
using Newtonsoft.Json;

namespace DradaLix.Framework.Messages {
  public abstract class BaseCryptoPosition : CryptoTradingData {
    #region Properties
    public string Symbol { get; set; }
    public string Exchange { get; set; }
    public CryptoOrderSide Side { get; set; }
    public decimal Shares { get; set; }
    public decimal Price { get; set; }
    public decimal Open { get; set; }
    public decimal OpenPrint { get; set; }
    public decimal Commission { get; set; }
    public decimal LastQuotePrice { get; set; }
    public decimal LastPrintPrice { get; set; }
    #endregion
  }
}
