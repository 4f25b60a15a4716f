/*
 * Abstract base for replace execution data that adds a replace ticket number and a transaction
 * Guid.
 */
using System;

namespace DradaLix.Framework.Messages.ExecutionData
{
  public abstract class EquityExecutionReplaceMessage : UserExecutionData
  {
    public long ReplaceTicketNo { get; set; }
    public Guid TransactionNo { get; set; }
  }
}
