/*
 * Abstract root of the crypto execution messages, holding the account name plus separate Time and
 * ServerTime stamps.
 */
using System;
using DradaLix.Interfaces;
using DradaLix.Utilities.PackageRegistration;
using Newtonsoft.Json;

namespace DradaLix.Framework.Messages {
  public abstract class CryptoExecutionData : BaseMessage {
    #region Properties
    public string AccountName { get; set; }
    public DateTime Time { get; set; }
    public DateTime ServerTime { get; set; }
    #endregion
  }
}
