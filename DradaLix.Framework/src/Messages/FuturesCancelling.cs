/*
 * Sealed cancel message that only adds ClientOrderId and OriginalClientOrderId to the inherited
 * cancel ticket and transaction numbers.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesCancelling : FuturesExecutionCancelMessage
    {
        public string ClientOrderId { get; set; }

        public string OriginalClientOrderId { get; set; }

        /// <summary>
        /// One log line with both ids, CancelTicketNo, TicketNo, TransactionNo, user, account and
        /// both times.
        /// </summary>
        public override string ToString()
        {
            return $"FuturesCancelling:: ClientOrderId: {ClientOrderId}, OriginalClientOrderId: {OriginalClientOrderId}, " +
                   $"{nameof(CancelTicketNo)}: {CancelTicketNo}, {nameof(TicketNo)}: {TicketNo}, {nameof(TransactionNo)}: {TransactionNo}, " +
                   $"UserName: {UserName}, AccountName: {AccountName}, {nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}";
        }
    }
}
