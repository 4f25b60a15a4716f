/*
 * Request for the crypto accounts belonging to one GroupId; its only constructor passes request id
 * 0 to MessageWithId.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public class CryptoAccountsInfoByGroupIdRequest : MessageWithId {
    #region Constructors
    public CryptoAccountsInfoByGroupIdRequest() : base(0) { }
    #endregion Constructors

    #region Properties
    public int GroupId { get; set; }
    #endregion Properties
  }
}
