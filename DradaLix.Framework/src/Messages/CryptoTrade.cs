using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Bu bildiri kripto emir gerçekleşme mesajıdır.
    /// Sunucu ve Manager arasında iletişimde kullanılır.
    /// </summary>
    [DradaLixPacket, Export]
    public class CryptoTrade : BaseCryptoTrade
    {
        /// <summary>
        /// Client tarafından gönderilen emri bulabilmek için emre özel tekil numarası
        /// </summary>
        public string ClientOrderId { get; set; }

        /// <summary>
        /// Gerçekleşme tekil numarası
        /// </summary>
        public long MatchNo { get; set; }

        /// <summary>
        /// Bu gerçekleşmeden kaynaklı kar/zarar. 
        /// </summary>
        public decimal Pnl { get; set; }

        /// <summary>
        /// Bu gerçekleşmeden kaynaklı işlem ücreti.
        /// </summary>
        public decimal Commission { get; set; }


        /// <summary>
        /// Gerçekleşme referans numarasıdır.
        /// </summary>
        public Guid TransactionNo { get; set; }

        /// <summary>
        /// Gerçekleşmenin likidasyon ile ilgili olduğunu belirtir.
        /// </summary>
        public string LiqFlag { get; set; }

        /// <summary>
        /// Builds a single log line listing the identifiers, sizes, prices, fees and timestamps of
        /// this execution; Pnl and TransactionNo are not included.
        /// </summary>
        public override string ToString()
        {
            // The literal after LiqFlag has no separator, so the Time label is printed directly
            // after the LiqFlag value.
            return $"{nameof(CryptoTrade)}:: {nameof(ClientOrderId)}: {ClientOrderId}, {nameof(TicketNo)}: {TicketNo}," +
                   $" {nameof(MatchNo)}: {MatchNo}, " +
                   $"UserName: {UserName}, AccountName: {AccountName}, Symbol: {Symbol}, " +
                   $"{nameof(Side)}: {Side}, {nameof(OrderType)}: {OrderType}, {nameof(TimeInForce)}: {TimeInForce}, " +
                   $"{nameof(EntryShares)}: {EntryShares}, {nameof(ExecShares)}: {ExecShares}, {nameof(RemainShares)}: {RemainShares}, " +
                   $"{nameof(EntryPrice)}: {EntryPrice}, {nameof(ExecPrice)}: {ExecPrice}, {nameof(Commission)}: {Commission}," +
                   $"Exchange: {Exchange}, Method: {Method}, LiqFlag: {LiqFlag}" +
                   $"{nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}";
        }

    }
}
