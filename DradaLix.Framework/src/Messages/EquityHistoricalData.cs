/*
 * Abstract historical data message base; the public constructor uses request id 0, the protected
 * one a caller's id.
 */
namespace DradaLix.Framework.Messages
{
    public abstract class EquityHistoricalData : MessageWithId
    {
        public EquityHistoricalData()
            : base(0)
        { }

        protected EquityHistoricalData(int requestId)
            : base(requestId)
        { }
    }
}
