/*
 * Response listing the crypto account info and executor connection statuses for a GroupId.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages {
  [Export, DradaLixPacket]
  public class CryptoAccountsInfoByGroupIdResponse : MessageWithId {
    #region Constructors
    public CryptoAccountsInfoByGroupIdResponse() : base(0) {
      // Starting with an empty list lets receivers enumerate CryptoAccountsInfo without a null
      // check; ConnectionStatuses gets no such default and stays null until assigned.
      CryptoAccountsInfo = new List<CryptoAccountInfo>();
    }
    #endregion Constructors

    #region Properties
    public int GroupId { get; set; }
    public List<CryptoAccountInfo> CryptoAccountsInfo { get; set; }
    public List<CryptoExecutorAccountConnectionStatus> ConnectionStatuses { get; set; }
    #endregion Properties
  }
}
