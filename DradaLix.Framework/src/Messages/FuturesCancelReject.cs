/*
 * Sealed cancel message describing an order together with a RejectReason text. Unlike
 * FuturesCanceled, most of its order fields are nullable, so each can be left unset; TimeInForce
 * is the exception and always holds a value.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesCancelReject : FuturesExecutionCancelMessage
    {
        public string ClientOrderId { get; set; }

        public string OriginalClientOrderId { get; set; }

        public string Symbol { get; set; }

        /// <summary>
        /// Nullable so a reject can omit the side; the same holds for OrderType, Price, StopPrice,
        /// EntryShares and IsHidden.
        /// </summary>
        public CryptoOrderSide? Side { get; set; }

        public CryptoOrderType? OrderType { get; set; }

        public CryptoTimeInForce TimeInForce { get; set; }

        public decimal? Price { get; set; }

        public decimal? StopPrice { get; set; }

        public decimal? EntryShares { get; set; }

        public string Exchange { get; set; }

        public string Method { get; set; }

        public bool? IsHidden { get; set; }

        public string RejectReason { get; set; }


        /// <summary>
        /// Logs ids, tickets, order fields and times on one line; an unset nullable prints as
        /// empty, so a null Side yields "Side: ,".
        /// </summary>
        public override string ToString()
        {
            return $"FuturesCancelReject:: ClientOrderId: {ClientOrderId}, OriginalClientOrderId: {OriginalClientOrderId}, " +
                   $"{nameof(CancelTicketNo)}: {CancelTicketNo}, {nameof(TicketNo)}: {TicketNo}, " +
                   $"UserName: {UserName}, AccountName: {AccountName}, Symbol: {Symbol}, " +
                   $"{nameof(Side)}: {Side}, {nameof(OrderType)}: {OrderType}, {nameof(TimeInForce)}: {TimeInForce}, " +
                   $"{nameof(EntryShares)}: {EntryShares}, {nameof(Price)}: {Price}, {nameof(StopPrice)}: {StopPrice}, " +
                   $"Exchange: {Exchange}, RejectReason: {RejectReason}, " +
                   $"{nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}";
        }
    }
}
