/*
 * Keys market-maker quote groups by id and by price rounded to two decimals, so 10.004 becomes
 * 10.00; equality compares only the checksum of Mmid.
 */
using System;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2;

using DradaLix.Shared.Utils;

internal readonly struct GroupQuoteKey: IEquatable<GroupQuoteKey>
{
    private uint HashCode { get; }
    public string Mmid { get; }
    public double Price { get; }

    public GroupQuoteKey(string mmid, double price)
    {
        Mmid = mmid;
        Price = Math.Round(price, 2);
        var mmidString = Mmid ?? "";
        HashCode = Crc32Algorithm.Compute(mmidString);
    }

    public bool Equals(GroupQuoteKey other)
    {
        return this.HashCode == other.HashCode;
    }
}
