/*
 * Splits a full level-2 book into ask and bid sides, each held in its own EquityOrderBookData, and
 * exposes both caches keyed by int. Asks are ranked ascending and bids descending, so rank 0 is
 * the best price on each side. A full snapshot feeds both sides, while single updates are routed
 * by side. Reset and Dispose pass straight through to both.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Equity.Models.MarketData.Level2;
using DradaLix.Platform.Utility;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Utility
{
    public sealed class OrderBookCache : IDisposable
    {
        private readonly EquityOrderBookData _askData;
        private readonly EquityOrderBookData _bidData;

        public OrderBookCache()
        {
            // The false flag ranks asks from the lowest price up; the true flag for bids ranks
            // from the highest down.
            _askData = new EquityOrderBookData(false);
            _bidData = new EquityOrderBookData(true);
        }

        public IObservableCache<Level2RecordModel, int> AskRecords => _askData.Records;
        public IObservableCache<Level2RecordModel, int> BidRecords => _bidData.Records;

        public void ProcessCache(EquityFullOrderBookCache cache)
        {
            // The Select is lazy, so the conversion runs only when each side enumerates its box.
            var askBox = cache.AskBox.Select(x => x.ToLevel2RecordModel());
            var bidBox = cache.BidBox.Select(x => x.ToLevel2RecordModel());

            _askData.ProcessCache(askBox);
            _bidData.ProcessCache(bidBox);
        }

        public void ProcessOrderBookUpdate(Level2RecordModel model)
        {
            // Zero-price updates are dropped before routing and reach neither side.
            if(model.Price.Equals(0d)) return;

            // Any side value other than Ask is sent to the bid side.
            if (model.Level2Side == EquityLevelDataSide.Ask)
                _askData.ProcessOrderBookUpdate(model);
            else
                _bidData.ProcessOrderBookUpdate(model);
        }
        
        public void Reset()
        {
            _askData.Reset();
            _bidData.Reset();
        }

        public void Dispose()
        {
            _askData.Dispose();
            _bidData.Dispose();
        }

    }
}
