/*
 * Abstract execution message carrying an Open value, a last price and the CryptoOpenUpdateReason
 * for the update; it has no logic.
 */
using DradaLix.Interfaces;
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    public abstract class BaseFuturesPositionOpenUpdate : FuturesExecutionData
    {
        public decimal Open { get; set; }
        public decimal LastPrice { get; set; }
        public CryptoOpenUpdateReason OpenUpdateReason { get; set; }
    }
}
