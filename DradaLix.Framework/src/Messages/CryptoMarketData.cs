/*
 * Abstract market data message whose CryptoMarketDataType is fixed by the subclass constructor and
 * cannot change afterwards, with a settable symbol and exchange.
 */
using System;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Utilities.PackageRegistration;
using Newtonsoft.Json;

namespace DradaLix.Framework.Messages {
  public abstract class CryptoMarketData : BaseMessage {
    #region Constructors
    protected CryptoMarketData(CryptoMarketDataType dataType) {
      Type = dataType;
  	}
    #endregion

    #region Properties
    public CryptoMarketDataType Type { get; }
    public string Symbol { get; set; }
    public string Exchange { get; set; }
    #endregion
  }
}
