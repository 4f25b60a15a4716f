/*
 * Keeps one symbol's level-2 book as groups of orders and market-maker quotes keyed by market
 * maker and price, and raises a level event for each group it changes. Book orders live in
 * BidCache or AskCache by side. ExistedOrders remembers each order's last price, side and market
 * maker, so deletes and price or side moves can find the group that held the order. Quotes are
 * kept apart in the two quote caches. A snapshot loads orders without level events, then raises
 * one full-book event built from all four caches.
 */
using System;
using System.Collections.Generic;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Shared.Utils;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2;

internal class QmLevel2SymbolCache
{
    private string Symbol { get; }
    private Dictionary<GroupKey, GroupValue> BidCache { get; } = new();
    private Dictionary<GroupKey, GroupValue> AskCache { get; } = new();
    private Dictionary<GroupQuoteKey, GroupQuote> BidQuoteCache { get; } = new();
    private Dictionary<GroupQuoteKey, GroupQuote> AskQuoteCache { get; } = new();
    /// <summary>
    /// Maps an order reference to the price, side and market maker it was last filed under.
    /// </summary>
    private Dictionary<string, QmOrderValue> ExistedOrders { get; } = new();
    
    public QmLevel2SymbolCache(string symbol)
    {
      this.Symbol = symbol;
    }

    public event EventHandler<EquityLevelData> OnLevel2;

    public event EventHandler<EquityFullOrderBookCache> OnLevel2Cache;

    public void ProcessSnapshot(List<BookOrder> orders)
    {
        // Orders are added on top of whatever is already cached, and nothing is cleared first.
        foreach (var order in orders)
        {
            ProcessNewOrder(order);
        }

        var level2Cache = CreateLevel2Cache();
        DoOnLevel2Cache(level2Cache);
    }

    public void ProcessUpdate(BookOrder order)
    {
        // The property pattern matches only a non-null Size equal to 0, so zero-size, canceled and
        // deleted orders all take the delete path.
        if (order is {Size: 0} || order.OrderChangeType is ChangeType.Canceled or ChangeType.Deleted)
        {
            ProcessOrderDelete(order);
            
        }
        else
        {
            ProcessOrderUpdate(order);
        }
    }


    /// <summary>
    /// Called only from snapshots: it files and records the order but raises no event.
    /// </summary>
    private void ProcessNewOrder(BookOrder qmOrder)
    {
        var cache = GetCacheBySide(qmOrder.OrderSide!.Value);
        var groupKey = new GroupKey(qmOrder.MarketMakerId!, (double)qmOrder.Price!);
        AddToExistedOrders(qmOrder);
        if (cache.ContainsKey(groupKey))
        {
            cache[groupKey].AddOrUpdate(qmOrder);
        }
        else
        {
            cache[groupKey] = new GroupValue(qmOrder);
        }
    }

    private void ProcessOrderUpdate(BookOrder qmOrder)
    {
        var cache = GetCacheBySide(qmOrder.OrderSide!.Value);
        // Returns the previous record, or null for a new reference, before overwriting it with the
        // new price, side and market maker.
        AddOrUpdateExistedOrders(qmOrder, out var olQmOrderValue);
        // Example: a buy order at 10.00 updated to 10.05 is first removed from the 10.00 group,
        // whose reduced level is published, and is then filed under 10.05. A size change at the
        // same price and side skips this step and only overwrites the order's size in its group.
        if (olQmOrderValue != null &&
            (!olQmOrderValue.Price.Equal((double)qmOrder.Price!) || olQmOrderValue.OrderSide != qmOrder.OrderSide!.Value))
        {
            DeleteOrderFromCache(qmOrder.OrderReference!, olQmOrderValue);
        }

        var groupKey = new GroupKey(qmOrder.MarketMakerId!, (double)qmOrder.Price!);

        GroupValue item;
        if (!cache.ContainsKey(groupKey))
        {
            if (qmOrder.Size == 0)
                return;
            item = new GroupValue(qmOrder);
            cache[groupKey] = item;
        }
        else
        {
            if (qmOrder.Size == 0)
                return;
            var value = cache[groupKey];
            value.AddOrUpdate(qmOrder);
            item = value;
        }

        // Raises one event per update, carrying the group's total shares after the change.
        var level2 = item.CreateLevel2(Symbol, groupKey, qmOrder.OrderSide!.Value);
        DoOnLevel2(level2);
    }

    public void ProcessOrderDelete(BookDelete qmOrder)
    {
        // An unknown reference is ignored, so repeated deletes for one order do nothing after the
        // first.
        TryRemoveExistedOrder(qmOrder.OrderReference!, out var existQmOrder);
        if(existQmOrder == null)
            return;
        
        DeleteOrderFromCache(qmOrder.OrderReference!, existQmOrder);
    }

    /// <summary>
    /// Only order data is cleared; market-maker quote groups stay, and no level or full-book event
    /// is raised.
    /// </summary>
    public void ProcessPurgeBook()
    {
        ExistedOrders.Clear();
        BidCache.Clear();
        AskCache.Clear();
    }


    private void ProcessOrderDelete(BookOrder qmOrder)
    {
        TryRemoveExistedOrder(qmOrder.OrderReference!, out var existQmOrder);
        if(existQmOrder == null)
            return;
        
        DeleteOrderFromCache(qmOrder.OrderReference!, existQmOrder);
    }

    private void DeleteOrderFromCache(string orderReference, QmOrderValue cachedQmOrderValue)
    {
        // The group is located from the values recorded when the order was filed, so only the
        // reference is taken from the caller.
        var groupKey = new GroupKey(cachedQmOrderValue.Mmid, cachedQmOrderValue.Price);
        var cache = GetCacheBySide(cachedQmOrderValue.OrderSide);
        cache.TryGetValue(groupKey, out var level2Group);
        if (level2Group == null)
            return;
        level2Group.Remove(orderReference);
        var level2 = level2Group.CreateLevel2(Symbol, groupKey, cachedQmOrderValue.OrderSide);
        // The level is published before any removal, so a group emptied here goes out once with
        // Shares 0.
        DoOnLevel2(level2);
        RemoveGroupFromCacheIfNeed(cache, groupKey, level2);
    }

    private static void RemoveGroupFromCacheIfNeed(IDictionary<GroupKey, GroupValue> cache, GroupKey groupKey,
        EquityLevelData level2)
    {
        // A group that still has shares stays; at 0 it is dropped, so later snapshots omit it.
        if (level2.Shares != 0)
            return;

        cache.Remove(groupKey);
    }


    private void AddOrUpdateExistedOrders(BookOrder qmOrder, out QmOrderValue? olQmOrderValue)
    {
        var orderReference = qmOrder.OrderReference!;
        ExistedOrders.TryGetValue(orderReference, out olQmOrderValue);
        var mmid = qmOrder.MarketMakerId!;
        var value = new QmOrderValue((double)qmOrder.Price!, qmOrder.OrderSide!.Value, mmid);
        ExistedOrders[orderReference] = value;
    }

    /// <summary>
    /// Size in shares is the quoted size times SharesPerSizeUnit. For example, size 5 with 100 per
    /// unit gives 500 shares, truncated to int. A zero size for a new quote on either side returns
    /// early, so neither level is published; a zero size for a cached quote withdraws it, and the
    /// level is published with its new size.
    /// </summary>
    public void ProcessMMQuote(MMQuote quote)
    {
        var groupKeyAsk = new GroupQuoteKey(quote.MarketMakerId!, (double)quote.AskPrice!);
        var groupKeyBid = new GroupQuoteKey(quote.MarketMakerId!, (double)quote.BidPrice!);
        GroupQuote groupquoteBid;
        if (!BidQuoteCache.ContainsKey(groupKeyBid))
        {
            if (quote.BidSize == 0.0)
                return;
            groupquoteBid = new GroupQuote(quote.MarketMakerId!, (int)((double)quote.BidSize! * (double)quote.SharesPerSizeUnit!));
            BidQuoteCache[groupKeyBid] = groupquoteBid;
        }
        else
        {
            groupquoteBid = BidQuoteCache[groupKeyBid];
            groupquoteBid.AddOrUpdate(quote.MarketMakerId!, (int)((double)quote.BidSize! * (double)quote.SharesPerSizeUnit)!);
        }

        // If the ask returns early below, the bid entry has already been stored or updated, but
        // neither level is published.
        GroupQuote? groupquoteAsk;
        if (!AskQuoteCache.ContainsKey(groupKeyAsk))
        {
            if (quote.AskSize == 0.0)
                return;
            groupquoteAsk = new GroupQuote(quote.MarketMakerId!, (int)((double)quote.AskSize! * (double)quote.SharesPerSizeUnit!));
            AskQuoteCache[groupKeyAsk] = groupquoteAsk;
        }
        else
        {
            groupquoteAsk = AskQuoteCache[groupKeyAsk];
            groupquoteAsk.AddOrUpdate(quote.MarketMakerId!, (int)((double)quote.AskSize! * (double)quote.SharesPerSizeUnit));
        }

        // Both sides are published on every quote that gets this far, so a change to the bid alone
        // still republishes the ask level.
        var level2Bid = groupquoteBid.CreateLevel2(Symbol, groupKeyBid, OrderSide.Buy);
        DoOnLevel2(level2Bid);
        var level2Ask = groupquoteAsk.CreateLevel2(Symbol, groupKeyAsk, OrderSide.Sell);
        DoOnLevel2(level2Ask);
    }

    private void AddToExistedOrders(BookOrder qmOrder)
    {
        var orderReference = qmOrder.OrderReference!;
        var value = new QmOrderValue((double)qmOrder.Price!, qmOrder.OrderSide!.Value, qmOrder.MarketMakerId!);
        // Overwrites any record for the same reference, so an order repeated in a snapshot is
        // tracked once and its size replaces the earlier one in its group.
        ExistedOrders[orderReference] = value;
    }

    private void TryRemoveExistedOrder(string orderReference, out QmOrderValue? value)
    {
        // On a miss, value stays null and nothing is removed.
        ExistedOrders.TryGetValue(orderReference, out value);

        if (value != null)
        {
            ExistedOrders.Remove(orderReference);
        }
    }

    private Dictionary<GroupKey, GroupValue> GetCacheBySide(OrderSide side)
    {
        // Only Buy selects BidCache; every other side uses AskCache.
        return side == OrderSide.Buy ? BidCache : AskCache;
    }

    private EquityFullOrderBookCache CreateLevel2Cache()
    {
        var level2Asks = CreateLevel2Box(AskCache, AskQuoteCache, OrderSide.Sell);
        var level2Bids = CreateLevel2Box(BidCache, BidQuoteCache, OrderSide.Buy);
        return new EquityFullOrderBookCache(this.Symbol, level2Bids, level2Asks);
    }

    private List<EquityLevelData> CreateLevel2Box(
        Dictionary<GroupKey, GroupValue> cache, 
        Dictionary<GroupQuoteKey, GroupQuote> quoteCache, 
        OrderSide qmLevel2Side)
    {
        // Order groups come first, then quote groups; rows keep dictionary order and are not
        // sorted by price.
        var result = new List<EquityLevelData>();
        foreach (var row in cache)
        {
            var level2 = row.Value.CreateLevel2(Symbol, row.Key, qmLevel2Side);
            result.Add(level2);
        }

        foreach (var row in quoteCache)
        {
            var level2 = row.Value.CreateLevel2(Symbol, row.Key, qmLevel2Side);
            result.Add(level2);
        }

        return result;
    }

    private void DoOnLevel2(EquityLevelData level2)
    {
       OnLevel2?.Invoke(this, level2);
    }

    private void DoOnLevel2Cache(EquityFullOrderBookCache level2Cache)
    {
        OnLevel2Cache?.Invoke(this, level2Cache);
    }
}
