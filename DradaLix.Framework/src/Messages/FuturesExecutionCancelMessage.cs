/*
 * Abstract base for cancel messages, adding a long CancelTicketNo and a Guid TransactionNo to user
 * execution data.
 */
using System;

namespace DradaLix.Framework.Messages
{
    public abstract class FuturesExecutionCancelMessage : UserFuturesExecutionData
    {
        public long CancelTicketNo { get; set; }
        public Guid TransactionNo { get; set; }
    }
}
