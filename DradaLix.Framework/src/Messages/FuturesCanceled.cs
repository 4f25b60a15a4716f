/*
 * Sealed cancel message describing a cancelled futures order: ids, a MatchNo, symbol, side, type,
 * time in force, prices, entry, cancelled and remaining shares, exchange, method, hidden flag and
 * a CancelReason. Its value fields are not nullable, so an unset one reads as its default rather
 * than as absent.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesCanceled : FuturesExecutionCancelMessage
    {
        public string ClientOrderId { get; set; }

        public string OriginalClientOrderId { get; set; }

        public long MatchNo { get; set; }

        public string Symbol { get; set; }

        public CryptoOrderSide Side { get; set; }

        public CryptoOrderType OrderType { get; set; }

        public CryptoTimeInForce TimeInForce { get; set; }

        public decimal Price { get; set; }

        public decimal StopPrice { get; set; }

        public decimal EntryShares { get; set; }
        /// <summary>
        /// Kept apart from EntryShares and RemainShares; nothing here checks how the three relate.
        /// </summary>
        public decimal CanceledShares { get; set; }

        public decimal RemainShares { get; set; }

        public string Exchange { get; set; }

        public string Method { get; set; }

        public bool IsHidden { get; set; }

        public string CancelReason { get; set; }


        /// <summary>
        /// Writes every property declared here plus the inherited CancelTicketNo, TransactionNo and
        /// TicketNo into one line; unset decimals print as 0 and IsHidden as False.
        /// </summary>
        public override string ToString()
        {
            return $"FuturesCanceled:: ClientOrderId: {ClientOrderId}, OriginalClientOrderId: {OriginalClientOrderId}, " +
                   $"{nameof(CancelTicketNo)}: {CancelTicketNo}, {nameof(TicketNo)}: {TicketNo}, {nameof(TransactionNo)}: {TransactionNo}, {nameof(MatchNo)}: {MatchNo}, " +
                   $"UserName: {UserName}, AccountName: {AccountName}, Symbol: {Symbol}, " +
                   $"{nameof(Side)}: {Side}, {nameof(OrderType)}: {OrderType}, {nameof(TimeInForce)}: {TimeInForce}, " +
                   $"{nameof(EntryShares)}: {EntryShares}, {nameof(CanceledShares)}: {CanceledShares}, {nameof(RemainShares)}: {RemainShares}, " +
                   $"{nameof(Price)}: {Price}, {nameof(StopPrice)}: {StopPrice}, " +
                   $"{nameof(Exchange)}: {Exchange}, {nameof(Method)}: {Method}, {nameof(IsHidden)}: {IsHidden}, {nameof(CancelReason)}: {CancelReason}, " +
                   $"{nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}";
        }
    }
}
