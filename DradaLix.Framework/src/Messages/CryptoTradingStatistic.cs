using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Per-account counters and amounts; CryptoAccountInfo copies it with ShallowCopy so that
    /// updates do not share the instance.
    /// </summary>
    public class CryptoTradingStatistic : BaseMessage
    {
        public int PendingTickets { get; set; }

        public int ExecutedTicketsAtDay { get; set; }

        /// <summary>
        /// Günlük artmış kamu miktarı
        /// </summary>
        public decimal ExecutedSharesAtDay { get; set; }

        public decimal Open { get; set; }

        /// <summary>
        /// Açgılış anındaki entry ve exit fiyatları arasındaki ortalama fiyat
        /// </summary>
        public decimal OpenPrint { get; set; }

        public decimal Close { get; set; }

        public decimal Close1Day { get; set; }

        public decimal Close30Days { get; set; }

        public decimal MonthlyClose { get; set; }

        /// <summary>
        /// Kullanılan miktar.
        /// </summary>
        public decimal UsedBp { get; set; }
        /// <summary>
        ///  Pending durumundaki tickektlerin kullandığı BP
        /// </summary>
        public decimal PendBp { get; set; }
        
        /// <summary>
        /// Günlük kullanılan miktar - quantity in USD, not in Bitcoin
        /// </summary>
        public decimal SharesAtDay { get; set; }

        /// <summary>
        /// Pending ticket ve execution emir miktarı.
        /// Toplam emir miktarı.
        /// </summary>
        public decimal OpenShares { get; set; }

        /// <summary>
        /// Kabul edilmiş emir miktarı
        /// </summary>
        public decimal AcceptedSharesCount { get; set; }

        public decimal ClosePendBp { get; set; }

        public decimal Balance { get; set; }

        /// <summary>
        /// Kullanılabilir hesap bakiyesi
        /// </summary>
        public decimal AvailableBalance { get; set; }

        public decimal Commissions { get; set; }

        /// <summary>
        /// Bir gün içerisindeki tüm toplam komisyon
        /// </summary>
        public decimal Commissions1Day { get; set; }

        /// <summary>
        /// Otuz gün içerisindeki tüm toplam komisyon
        /// </summary>
        public decimal Commissions30Days { get; set; }

    }
}
