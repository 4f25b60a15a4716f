/*
 * Base execution message carrying an updated open price, a last price and the update's reason.
 */
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    public abstract class BaseEquityPositionOpenUpdate : EquityExecutionData
    {
        public double Open { get; set; }

        public double LastPrice { get; set; }

        public EquityOpenUpdateReason OpenUpdateReason { get; set; }
    }
}
