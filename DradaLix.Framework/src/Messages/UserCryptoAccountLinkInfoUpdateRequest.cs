/*
 * Request naming a User and a list of AccountNames. AccountNames is not initialized, so it stays
 * null unless assigned.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public sealed class UserCryptoAccountLinkInfoUpdateRequest : MessageWithId {
    #region Constructors
    /// <summary>
    /// The parameterless form uses request id 0.
    /// </summary>
    public UserCryptoAccountLinkInfoUpdateRequest() : base(0) { }

    public UserCryptoAccountLinkInfoUpdateRequest(int requestId) : base(requestId) { }
    #endregion Constructors

    #region Properties
    public List<string> AccountNames { get; set; }
    public string User { get; set; }
    #endregion Properties
  }
}
