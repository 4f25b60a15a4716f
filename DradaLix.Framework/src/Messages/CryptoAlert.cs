/*
 * Account-level text alert; ToString prints the account, message and both timestamps on one line,
 * formatting times with the current culture.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class CryptoAlert : CryptoExecutionData {
    #region Properties
    public string Message { get; set; }
    #endregion

    #region Methods
    public override string ToString() {
      return "CryptoAlert:: AccountName: " + AccountName + ", Message: " + Message + ", " +
             string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
    }
    #endregion
  }
}
