/*
 * Feeds order-book messages from the stream into a QmLevel2Cache through one ActionBlock queue and
 * exposes the cache's events. Initialize must supply the stream before SubscribeStock or
 * UnsubscribeStock is called. cacheLock keeps queued message processing apart from subscription
 * changes to the cache.
 */
using System;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using QuoteMedia.Streamer.Client;
using QuoteMedia.Streamer.Message.Control;
using QuoteMedia.Streamer.Message.Marketdata;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2;

internal class QmLevel2Subscription: IDisposable
{
    private QmLevel2Cache Cache { get; } = new();
    private ActionBlock<MarketdataMessage> OrdersQueue { get; }
    private MarketdataStream stream;
    private readonly object cacheLock = new();

    public event EventHandler<EquityLevelData> OnLevelDataUpdate
    {
        add => Cache.OnLevel2 += value;
        remove => Cache.OnLevel2 -= value;
    }

    public event EventHandler<EquityFullOrderBookCache> OnFullOrderBookCache
    {
        add => Cache.OnLevel2Cache += value;
        remove => Cache.OnLevel2Cache -= value;
    }

    public QmLevel2Subscription()
    {
        // The ActionBlock runs with its default parallelism of one, so queued messages are handled
        // one at a time in posting order.
        OrdersQueue = new ActionBlock<MarketdataMessage>(orderQueueItem =>
        {
            lock (cacheLock) Cache.ProcessMessage(orderQueueItem);
        });

    }
    

    public void Initialize(MarketdataStream stream)
    {
        this.stream = stream;
    }

    public async Task SubscribeStock(string symbol)
    {
        // The symbol cache exists before the stream subscription starts, so the first messages for
        // the symbol are not dropped.
        lock (cacheLock) Cache.SubscribeStock(symbol);
        await stream.SubscribeAsync(
            new[] { symbol },
            new[] { MarketdataType.OrderBook },
            new MarketdataStream.SubscriptionOptions
            {
                Conflation = StreamConfig.Conflation.DEFAULT
            }
        );
    }

    public async Task UnsubscribeStock(string symbol)
    {
        await stream.UnsubscribeAsync(
            new[] { symbol },
            new[] { MarketdataType.OrderBook },
            new MarketdataStream.SubscriptionOptions
            {
                Conflation = StreamConfig.Conflation.DEFAULT
            }
        );

        // The cache is removed only after the stream unsubscribe completes, so messages that
        // arrive in the meantime are still processed.
        lock (cacheLock) Cache.UnsubscribeStock(symbol);
    }

    public void ProcessBookMessage(MarketdataMessage bm)
    {
        // Post returns without waiting; the message is processed later on the block's task.
        OrdersQueue.Post(bm);
    }

    public void Stop()
    {
        Dispose();
    }

    public void Dispose()
    {
        // Drops every symbol cache and its event wiring; the queue itself is not completed.
        Cache.UnsubscribeAll();
    }
}
