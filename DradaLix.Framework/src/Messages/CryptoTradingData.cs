using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// All trading messages (Pending, Execution and so on) should derive from this class
    /// </summary>
    public class CryptoTradingData : CryptoExecutionData
    {
        private string _ticketNoString;
        public long TicketNo { get; set; }

        /// <summary>
        /// A nonzero TicketNo always takes precedence over the stored string, so a value assigned
        /// here is only returned while TicketNo is 0.
        /// </summary>
        public string TicketNoString
        {
            get
            {
                if (TicketNo != 0)
                    return TicketNo.ToString();
                return _ticketNoString;
            }
            // The setter only stores the text; it never parses it or changes TicketNo.
            set { _ticketNoString = value; }
        }

        public string BrokerAccountName { get; set; }

        public int ActivityOrderId { get; set; }

        public string RealExecutionOrderId { get; set; }
    }
}
