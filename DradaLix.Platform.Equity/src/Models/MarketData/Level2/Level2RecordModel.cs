/*
 * Represents one level-2 book entry whose identity is its price and market maker id; shares, side
 * and the other fields are ignored. Shares and LevelIndex raise change notifications through the
 * Reactive attribute, and the other properties are plain.
 */
using System;
using DradaLix.Shared;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Equity.Models.MarketData.Level2
{
    public class Level2RecordModel : ReactiveObject, IEquatable<Level2RecordModel>
    {
        public double Price { get; set; }
        public string Symbol { get; set; }
        [Reactive]
        public int Shares { get; set; }
        public EquityLevelDataSide Level2Side { get; set; }
        public EquityOrderSide PendingSide { get; set; }
        public string AccountName { get; set; }
        public string ClientOrderId { get; set; }
        public string Mmid { get; set; }
        public bool IsCreatedByUser { get; set; }
        public long TicketNo { get; set; }
        [Reactive]
        public int LevelIndex { get; set; }

        /// <summary>
        /// Two records at the same Price and Mmid are equal even with different sides or share
        /// counts. Price is compared exactly, so equal prices must arrive with the same rounding.
        /// </summary>
        public bool Equals(Level2RecordModel other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Price.Equals(other.Price)
                   && string.Equals(Mmid, other.Mmid);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Level2RecordModel) obj);
        }

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal records get equal hashes.
        /// Changing Price or Mmid on a record held in a hashed set or dictionary leaves it under
        /// its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Price.GetHashCode();
                hashCode = (hashCode * 397) ^ (Mmid != null ? Mmid.GetHashCode() : 0);

                return hashCode;
            }
        }

        /// <summary>
        /// The static object.Equals handles a null on either side before calling the virtual
        /// Equals.
        /// </summary>
        public static bool operator ==(Level2RecordModel left, Level2RecordModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Level2RecordModel left, Level2RecordModel right)
        {
            return !Equals(left, right);
        }

        public Level2RecordModel()
        {
            // Stays -1 until a level index is assigned.
            LevelIndex = -1;
        }
    }
}
