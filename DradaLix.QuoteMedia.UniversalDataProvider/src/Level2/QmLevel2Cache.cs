/*
 * Routes order-book messages to one QmLevel2SymbolCache per subscribed symbol and re-raises each
 * symbol cache's level and full-book events as its own. Subscribing creates and wires a fresh
 * symbol cache, so later messages for that symbol have somewhere to go. Messages for symbols
 * without a cache are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2;

internal class QmLevel2Cache
{
    private Dictionary<string, QmLevel2SymbolCache> Caches { get; } = new();
    public event EventHandler<EquityLevelData> OnLevel2;
    public event EventHandler<EquityFullOrderBookCache> OnLevel2Cache;

    public void SubscribeStock(string symbol)
    {
        var qmLevel2SymbolCache = new QmLevel2SymbolCache(symbol);
        SubscribeEvents(qmLevel2SymbolCache);
        // Assignment replaces any cache already held for the symbol.
        Caches[symbol] = qmLevel2SymbolCache;
        // Events are wired before this call, so the empty snapshot raises OnLevel2Cache with no
        // levels and gives listeners an initial empty book.
        ProcessSnapshot(symbol, new List<BookOrder>());
    }

    public void UnsubscribeStock(string symbol)
    {
        if(!Caches.TryGetValue(symbol, out var qmLevel2SymbolCache))
            return;
        UnsubscribeEvents(qmLevel2SymbolCache);
        Caches.Remove(symbol);
    }

    public void UnsubscribeAll()
    {
        // Keys are copied with ToList because UnsubscribeStock removes entries, which would break
        // enumeration of the live key collection.
        foreach (var symbol in Caches.Keys.ToList())
        {
            UnsubscribeStock(symbol);
        }
    }


    public void ProcessSnapshot(string symbol, List<BookOrder> qmOrders)
    {
        // For an unknown symbol the cache stays null and the snapshot is ignored.
        Caches.TryGetValue(symbol, out var qmLevel2SymbolCache);
        qmLevel2SymbolCache?.ProcessSnapshot(qmOrders);
    }

    public void ProcessMessage(MarketdataMessage msg)
    {
        Caches.TryGetValue(msg.Symbol, out var cache);
        if (cache is null)
            return;
        // Dispatch is by the message's runtime type; any other type is ignored.
        switch (msg)
        {
            case BookOrder bo:
                Console.WriteLine("process book order");
                cache.ProcessUpdate(bo);
                break;
            case BookDelete bd:
                Console.WriteLine("process book delete");
                cache.ProcessOrderDelete(bd);
                break;
            case PurgeBook:
                Console.WriteLine("process purge book");
                cache.ProcessPurgeBook();
                break;
            case MMQuote quote:
                Console.WriteLine("process quote");
                cache.ProcessMMQuote(quote);
                break;
            default:
                break;
        }
    }

    private void CacheOnLevel2Cache(object sender, EquityFullOrderBookCache level2Cache)
    {
        OnLevel2Cache?.Invoke(this, level2Cache);
    }


    private void CacheOnLevel2(object sender, EquityLevelData level2)
    {
        OnLevel2?.Invoke(this, level2);
    }

    /// <summary>
    /// The handlers are instance methods, so UnsubscribeEvents can detach exactly the same
    /// delegates.
    /// </summary>
    private void SubscribeEvents(QmLevel2SymbolCache cache)
    {
        cache.OnLevel2 += CacheOnLevel2;
        cache.OnLevel2Cache += CacheOnLevel2Cache;
    }


    private void UnsubscribeEvents(QmLevel2SymbolCache cache)
    {
        cache.OnLevel2 -= CacheOnLevel2;
        cache.OnLevel2Cache -= CacheOnLevel2Cache;
    }
}
