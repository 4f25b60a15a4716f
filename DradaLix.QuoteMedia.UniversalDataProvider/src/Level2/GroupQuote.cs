/*
 * Aggregates market-maker quote sizes at one price. Items maps a market-maker id to its size in
 * shares, and either CreateLevel2 overload turns the group into one level-2 row whose Shares is
 * the sum of all entries.
 */
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2;

using System.Collections.Generic;
using DradaLix.Framework.Messages;

internal class GroupQuote
{
    private Dictionary<string, int> Items = new();
    
    public GroupQuote(string mmid, int size)
    {
        AddOrUpdate(mmid, size);
    }
    public void AddOrUpdate(string mmid, int size)
    {
        // Indexer assignment inserts or overwrites, so a repeated id replaces its size instead of
        // adding to it.
        Items[mmid] = size;
    }
    public void Remove(string index)
    {
        Items.Remove(index);
    }
    public EquityLevelData CreateLevel2(string symbol, GroupKey groupKey, OrderSide side)
    {
        var result = new EquityLevelData
        {
            Symbol = symbol,
            Mmid = groupKey.Mmid,
            Price = groupKey.Price,
            LevelDataSide = ToDradaLixSide(side),
            Shares = 0
        };
        // Sums every entry; for example, 300 and 200 give 500, and an empty group gives 0.
        foreach (var itm in Items.Values)
        {
            result.Shares += itm;
        }
        return result;
    }

    public EquityLevelData CreateLevel2(string symbol, GroupQuoteKey groupKey, OrderSide side)
    {
        var result = new EquityLevelData
        {
            Symbol = symbol,
            Mmid = groupKey.Mmid,
            Price = groupKey.Price,
            LevelDataSide = ToDradaLixSide(side),
            Shares = 0
        };
        foreach (var itm in Items.Values)
        {
            result.Shares += itm;
        }
        return result;

    }
    
    /// <summary>
    /// Only Buy maps to Bid; every other side becomes Ask.
    /// </summary>
    private static DradaLix.Shared.EquityLevelDataSide ToDradaLixSide(OrderSide side)
    {
        return side == OrderSide.Buy ? DradaLix.Shared.EquityLevelDataSide.Bid : DradaLix.Shared.EquityLevelDataSide.Ask;
    }
}
