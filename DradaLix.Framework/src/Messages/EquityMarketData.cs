/*
 * Abstract market data base; the subclass constructor fixes Type through a private setter, while
 * Symbol and Time stay settable.
 */
using System;
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    public abstract class EquityMarketData : BaseMessage
    {
        protected EquityMarketData(EquityMarketDataType dataType)
        {
            this.Type = dataType;
        }

        public EquityMarketDataType Type { get; private set; }
        public string Symbol { get; set; }
        public DateTime Time { get; set; }
    }
}
