/*
 * Position snapshot that adds a Close value to the base position fields. ToString prints the
 * ticket, account, symbol, side, prices, shares, commission, open and close values and both
 * timestamps on one line.
 */
using System.Composition;
using DradaLix.Shared.Attributes;
using Newtonsoft.Json;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public class CryptoPosition : BaseCryptoPosition {
    #region Properties
    public decimal Close { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Decimals and times are formatted with the current culture, so separators depend on the
    /// machine's locale.
    /// </summary>
    public override string ToString() {
      return string.Format("{0}:: {1}: {2}, {3}: {4}, {5}: {6}, ", "CryptoPosition", "TicketNo", TicketNo, "AccountName", AccountName, "Symbol", Symbol) +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, ", "Side", Side, "Price", Price, "Shares", Shares, "Commission", Commission) +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "Close", Close, "Open", Open, "OpenPrint", OpenPrint) +
             string.Format("{0}: {1}, {2}: {3}, ", "LastPrintPrice", LastPrintPrice, "LastQuotePrice", LastQuotePrice) +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
