/*
 * Exported error message about a futures order, carrying a ClientOrderId, order fields and a
 * Message text. It derives straight from FuturesExecutionData, and its order fields are nullable,
 * so any of them can be left unset.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesOrderError : FuturesExecutionData
    {
        public string ClientOrderId { get; set; }

        public string Symbol { get; set; }

        /// <summary>
        /// FuturesExecutionData has no UserName, so this class, deriving from it directly, declares
        /// its own.
        /// </summary>
        public string UserName { get; set; }

        public CryptoOrderType? OrderType { get; set; }

        public CryptoOrderSide? Side { get; set; }

        public CryptoTimeInForce? TimeInForce { get; set; }

        public decimal? Price { get; set; }

        public decimal? StopPrice { get; set; }

        public decimal? Shares { get; set; }

        public string Exchange { get; set; }

        public string Method { get; set; }

        public bool? IsHidden { get; set; }

        public string Message { get; set; }


        /// <summary>
        /// Logs ids, order fields and times on one line; unset nullables print as empty, so a null
        /// Shares gives "Shares: ,".
        /// </summary>
        public override string ToString()
        {
            return $"FuturesOrderError:: ClientOrderId: {ClientOrderId}," +
                   $"UserName: {UserName}, AccountName: {AccountName}, Symbol: {Symbol}, " +
                   $"{nameof(Side)}: {Side}, {nameof(OrderType)}: {OrderType}, {nameof(TimeInForce)}: {TimeInForce}," +
                   $"{nameof(Shares)}: {Shares}, {nameof(Price)}: {Price}, {nameof(StopPrice)}: {StopPrice}, " +
                   $"{nameof(Exchange)}: {Exchange}, {nameof(Method)}: {Method}, " +
                   $"{nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}, {nameof(IsHidden)}: {IsHidden}";
        }
    }
}
