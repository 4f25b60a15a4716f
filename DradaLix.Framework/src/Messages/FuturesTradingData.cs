using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    public class FuturesTradingData : FuturesExecutionData
    {
        public long TicketNo { get; set; }
        private string _ticketNoString;

        /// <summary>
        /// A nonzero TicketNo always wins; the stored string is returned only while TicketNo is
        /// zero.
        /// </summary>
        public string TicketNoString
        {
            get { return TicketNo != 0 ? TicketNo.ToString() : _ticketNoString; }
            set { _ticketNoString = value; }
        }

        /// <summary>
        /// Makes sense only if this came from activity, otherwise should be zero.
        /// </summary>
        public int ActivityOrderId { get; set; }

        public long RealExecutionOrderId { get; set; }
    }
}
