/*
 * Request message carrying one CryptoAccountInfo, exported for composition and tagged as a
 * DradaLix packet.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class CryptoAccountInfoUpdateRequest : MessageWithId {
    #region Constructors
    /// <summary>
    /// Passes request id 0 to MessageWithId; the overload below forwards a caller-chosen id
    /// instead.
    /// </summary>
    public CryptoAccountInfoUpdateRequest() : base(0) { }

    public CryptoAccountInfoUpdateRequest(int requestId) : base(requestId) { }
    #endregion

    #region Properties
    public CryptoAccountInfo AccountInfo { get; set; }
    #endregion
  }
}
