/*
 * Groups book orders that share one market maker and price. Items maps each order reference to its
 * size, and CreateLevel2 sums those sizes into one level-2 row for the group's key and side.
 */
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2;

using System.Collections.Generic;
using DradaLix.Framework.Messages;


internal class GroupValue
{
    public GroupValue(BookOrder bo)
    {
        AddOrUpdate(bo);
    }
    private Dictionary<string, int> Items { get; } = new();

    public void AddOrUpdate(BookOrder bo)
    {
        // Overwrites any earlier size for the same reference; a null Size throws
        // InvalidOperationException from Value.
        Items[bo.OrderReference] = bo.Size!.Value;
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
