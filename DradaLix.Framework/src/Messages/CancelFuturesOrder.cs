/*
 * Sealed, exported cancel message that carries a CancelTicketNo and an OriginalClientOrderId
 * beside the inherited ClientOrderId.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class CancelFuturesOrder : BaseFuturesOrder
    {
        public long CancelTicketNo { get; set; }

        public string OriginalClientOrderId { get; set; }

        /// <summary>
        /// Joins ids, ticket numbers, user, account and both timestamps into one line; null strings
        /// interpolate as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"CancelFuturesOrder:: ClientOrderId: {ClientOrderId}, OriginalClientOrderId: {OriginalClientOrderId}, " +
                   $"{nameof(CancelTicketNo)}: {CancelTicketNo}, {nameof(TicketNo)}: {TicketNo}, " +
                   $"UserName: {UserName}, AccountName: {AccountName}, {nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}";
        }
    }
}
