/*
 * Open update for one symbol and exchange. ToString lists the account, symbol, reason, last price,
 * open value and timestamps, using the current culture for numbers and times.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public class CryptoPositionOpenUpdate : BaseCryptoPositionOpenUpdate {
    #region Properties
    public string Symbol { get; set; }
    public string Exchange { get; set; }
    #endregion

    #region Methods
    public override string ToString() {
      return "CryptoPositionOpenUpdate:: AccountName: " + AccountName + ", Symbol: " + Symbol + ", " +
             string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ", "OpenUpdateReason", OpenUpdateReason, "LastPrice", LastPrice, "Open", Open) +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
