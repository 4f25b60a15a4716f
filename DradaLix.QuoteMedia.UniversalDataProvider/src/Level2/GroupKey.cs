/*
 * Identifies an order group by maker id and by price rounded to two decimals. Equality compares a
 * CRC32 checksum computed once in the constructor over the id text followed by the rounded price
 * text.
 */
using System;
using DradaLix.Shared.Utils;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2
{
    readonly struct GroupKey : IEquatable<GroupKey>
    {
        public string Mmid { get; }

        public double Price { get; }

        private uint HashCode { get; }

        public GroupKey(string mmid, double price)
        {
            Mmid = mmid;
            Price = Math.Round(price, 2);
            var str = $"{Mmid}{Price}";
            HashCode = Crc32Algorithm.Compute(str);
        }

        public bool Equals(GroupKey other)
        {
            return HashCode == other.HashCode;
        }
    }
}
