/*
 * Keeps a crypto order book as two live caches, asks and bids, with each side ranked into price
 * levels. A full snapshot goes through ProcessCache, which turns both boxes into records tagged
 * with the symbol and side. Single changes go through ProcessOrderBookUpdate, which picks the side
 * by the record's Side. Each side is a CryptoOrderBookData that merges records by price and
 * exchange, then numbers the distinct prices: asks from the lowest price up, bids from the highest
 * down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Crypto.Models.MarketData;
using DradaLix.Platform.Crypto.Models.MarketData.OrderBook;
using DradaLix.Platform.Utility;
using DradaLix.Shared;

namespace DradaLix.Platform.Crypto.Utility
{
    public sealed class CryptoOrderBookCache : IDisposable
    {
        private readonly CryptoOrderBookData _askData;
        private readonly CryptoOrderBookData _bidData;

        public CryptoOrderBookCache()
        {
            // Asks rank ascending, so the lowest ask price is level 0; bids rank descending, so
            // the highest bid price is level 0.
            _askData = new CryptoOrderBookData(false);
            _bidData = new CryptoOrderBookData(true);
        }

        //Expose Data
        public IObservableCache<CryptoOrderBookRecordModel, int> AskRecords => _askData.Records;
        public IObservableCache<CryptoOrderBookRecordModel, int> BidRecords => _bidData.Records;

        public void ProcessCache(CryptoOrderBook cache)
        {
            //convert Ask Box to CryptoOrderBookRecordModel Collection
            var ask = cache.AskBox.Select(x => x.ToCryptoOrderBookRecordModel(cache.Symbol, CryptoDataSide.Ask));
            //convert Bid Box to CryptoOrderBookRecordModel Collection
            var bid = cache.BidBox.Select(x => x.ToCryptoOrderBookRecordModel(cache.Symbol, CryptoDataSide.Bid));
            //then process
            _askData.ProcessCache(ask);
            _bidData.ProcessCache(bid);
        }

        public void ProcessOrderBookUpdate(CryptoOrderBookRecordModel model)
        {
            // Records with a zero price are ignored and reach neither side.
            if (model.Price.Equals(decimal.Zero)) return;

            // Anything not marked Ask goes to the bid side.
            if (model.Side == CryptoDataSide.Ask)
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

    internal sealed class CryptoOrderBookData : OrderBookData<CryptoOrderBookRecordModel>
    {
        #region Members
        private readonly bool _isDescending;
        #endregion

        #region Constructor
        public CryptoOrderBookData(bool isDescending)
        {
            _isDescending = isDescending;
        }
        #endregion

        #region Process Functions

        protected override int GetKeySelector(CryptoOrderBookRecordModel data)
        {
            // The key joins the price text and the exchange, so one price on two exchanges gives
            // two records; for example, price 100.5 on exchange X hashes the string "100.5X".
            return (data.Price.ToString() + data.Exchange).GetHashCode();
        }

        protected override void ProcessUpdates(IEnumerable<CryptoOrderBookRecordModel> newRecords)
        {
            base.ProcessUpdates(updater =>
            {
                foreach (var recordModel in newRecords)
                {
                    // A zero size means the level is gone, so the record with this one's key is
                    // removed.
                    if (recordModel.Size.Equals(decimal.Zero))
                        updater.Remove(recordModel);
                    else
                    {
                        // A record already held at the same price and exchange keeps its place and
                        // only takes the new size; only a new price and exchange pair is added.
                        var existingRecord = updater.Items.FirstOrDefault(x =>
                            x.Price.Equals(recordModel.Price) && x.Exchange.Equals(recordModel.Exchange));

                        if (existingRecord != null)
                            existingRecord.Size = recordModel.Size;
                        else
                            updater.AddOrUpdate(recordModel);
                    }
                }
            });
        }

        /// <summary>
        /// Ranks are recomputed over the whole cache (one snapshot of it), not just the changed
        /// records, because an insert or removal shifts every later level.
        /// </summary>
        protected override void SetLevelIndexes(IList<CryptoOrderBookRecordModel> records)
        {
            // For bids at prices 101, 100 (on two exchanges) and 99, this gives 101→0, 100→1 and
            // 99→2, and both records at 100 get level 1; asks at the same prices give 99→0, 100→1
            // and 101→2.
            var levelIndexDict = GetIndexes(records, _isDescending);

            foreach (var recordModel in records)
            {
                // Every price is in the dictionary, because it was built from this same list.
                recordModel.LevelIndex = levelIndexDict[recordModel.Price];
            }
        }

        /// <summary>
        /// Prices are made distinct first, so records at one price on different exchanges share a
        /// level.
        /// </summary>
        private Dictionary<decimal, int> GetIndexes(IList<CryptoOrderBookRecordModel> items, bool isDescending)
        {
            return isDescending
                ? items.Select(recordModel => recordModel.Price).Distinct()
                    .OrderByDescending(price => price).Select((price, i) => new {x = price, i})
                    .ToDictionary(arg1 => arg1.x, arg2 => arg2.i)
                : items.Select(recordModel => recordModel.Price).Distinct()
                    .OrderBy(price => price).Select((price, i) => new {x = price, i})
                    .ToDictionary(arg1 => arg1.x, arg2 => arg2.i);
        }
        #endregion
    }
}
