/*
 * Holds one price level of a futures order book; the Fody-woven [Reactive] properties raise change
 * notifications when sizes, total or level index are updated in place. Equality and hashing use
 * only Price and Exchange.
 */
using System;
using DradaLix.Shared;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Futures.Models.MarketData.OrderBook
{
    public class FuturesOrderBookRecordModel : ReactiveObject, IEquatable<FuturesOrderBookRecordModel>
    {
        public decimal Price { get; set; }

        public string Symbol { get; set; }

        [Reactive] public decimal Size { get; set; }

        [Reactive] public decimal MSize { get; set; }

        [Reactive] public decimal Total { get; set; }

        public CryptoDataSide Side { get; set; }

        public string Exchange { get; set; }

        [Reactive] public int LevelIndex { get; set; } = -1;

        public bool Equals(FuturesOrderBookRecordModel other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Side and Symbol are ignored, so a bid and an ask at the same price on one exchange
            // compare equal.
            return Price == other.Price && string.Equals(Exchange, other.Exchange);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FuturesOrderBookRecordModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Price and Exchange must stay unchanged while the record is in a hash-based
                // collection, or it can no longer be found.
                return Price.GetHashCode() * 397 ^ (Exchange != null ? Exchange.GetHashCode() : 0);
            }
        }

        public static bool operator ==(FuturesOrderBookRecordModel left, FuturesOrderBookRecordModel right)
        {
            // The static object.Equals returns true for two nulls and false for one null before
            // calling the override.
            return Equals(left, right);
        }

        public static bool operator !=(FuturesOrderBookRecordModel left, FuturesOrderBookRecordModel right)
        {
            return !Equals(left, right);
        }
    }
}
