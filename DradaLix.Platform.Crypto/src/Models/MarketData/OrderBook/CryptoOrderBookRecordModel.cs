/*
 * Holds one order book price level whose size and totals update in place with change notification.
 * Its identity is price plus exchange only, so size, side and symbol never affect equality or
 * hashing.
 */
using System;
using DradaLix.Shared;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Crypto.Models.MarketData.OrderBook
{
    public class CryptoOrderBookRecordModel : ReactiveObject, IEquatable<CryptoOrderBookRecordModel>
    {
        public decimal Price { get; set; }
        public string Symbol { get; set; }

        [Reactive]
        public decimal Size { get; set; }

        [Reactive]
        public decimal MSize { get; set; }

        [Reactive]
        public decimal Total { get; set; }

        public CryptoDataSide Side { get; set; }
        public string Exchange { get; set; }

        [Reactive]
        public int LevelIndex { get; set; }

        public CryptoOrderBookRecordModel()
        {
            // -1 marks a record not yet placed at a level.
            LevelIndex = -1;
        }

        public bool Equals(CryptoOrderBookRecordModel other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Price == other.Price
                && string.Equals(Exchange, other.Exchange);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;

            // Requires an exact type match, so a derived instance never equals a base one.
            return obj.GetType() == GetType() && Equals((CryptoOrderBookRecordModel)obj);
        }

        public override int GetHashCode()
        {
            // Evaluates as (price hash * 397) XOR exchange hash, and a null exchange adds 0.
            return Price.GetHashCode() * 397 ^ (Exchange != null ? Exchange.GetHashCode() : 0);
        }

        /// <summary>
        /// Static object.Equals treats two nulls as equal and a single null as unequal.
        /// </summary>
        public static bool operator ==(CryptoOrderBookRecordModel left, CryptoOrderBookRecordModel right)
            => Equals(left, right);

        public static bool operator !=(CryptoOrderBookRecordModel left, CryptoOrderBookRecordModel right)
            => !Equals(left, right);
    }
}
