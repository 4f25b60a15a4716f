/*
 * Abstract base for cancel-related execution messages, adding a cancel ticket number and a Guid
 * transaction number.
 */
using System;

namespace DradaLix.Framework.Messages {
  public abstract class CryptoExecutionCancelMessage : UserCryptoExecutionData {
    #region Properties
    public long CancelTicketNo { get; set; }
    public Guid TransactionNo { get; set; }
    #endregion
  }
}
