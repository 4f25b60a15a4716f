/*
 * Keeps a cached order book for one view as two independent sides, with asks ranked ascending and
 * bids ranked descending. A full snapshot is converted box by box into records carrying the symbol
 * and side, and each side takes its share. Incremental updates are routed to one side by their
 * Side value. Each side keys records by price plus exchange, updates sizes in place or removes
 * zero-size levels, and assigns every record a level index equal to the rank of its distinct
 * price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;
using DradaLix.Framework.Messages;
using DradaLix.Platform.Enums;
using DradaLix.Platform.Futures.Models.MarketData;
using DradaLix.Platform.Futures.Models.MarketData.OrderBook;
using DradaLix.Platform.Utility;
using DradaLix.Shared;

namespace DradaLix.Platform.Futures.Utility
{
    public sealed class FuturesOrderBookCache : IDisposable
    {
        private readonly FuturesOrderBookData _askData;
        private readonly FuturesOrderBookData _bidData;

        public FuturesOrderBookCache()
        {
            // The ask side sorts ascending, so the lowest ask gets level 0.
            _askData = new FuturesOrderBookData(false);
            // The bid side sorts descending, so the highest bid gets level 0.
            _bidData = new FuturesOrderBookData(true);
        }

        //Expose Data
        public IObservableCache<FuturesOrderBookRecordModel, int> AskRecords => _askData.Records;
        public IObservableCache<FuturesOrderBookRecordModel, int> BidRecords => _bidData.Records;


        public void ProcessCache(CryptoOrderBook cache)
        {
            //convert Ask Box to FuturesOrderBookRecordModel Collection
            var ask = cache.AskBox.Select(x => x.ToFuturesOrderBookRecordModel(cache.Symbol, CryptoDataSide.Ask));
            //convert Bid Box to FuturesOrderBookRecordModel Collection
            var bid = cache.BidBox.Select(x => x.ToFuturesOrderBookRecordModel(cache.Symbol, CryptoDataSide.Bid));
            //then process
            _askData.ProcessCache(ask);
            _bidData.ProcessCache(bid);
        }

        public void ProcessOrderBookUpdate(FuturesOrderBookRecordModel model)
        {
            // Updates with a zero price are dropped before either side sees them.
            if(model.Price.Equals(decimal.Zero)) return;

            // Any side other than Ask is routed to the bid book.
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

    internal sealed class FuturesOrderBookData : OrderBookData<FuturesOrderBookRecordModel>
    {
        #region Members
        private readonly bool _isDescending;
        #endregion

        #region Constructor
        public FuturesOrderBookData(bool isDescending)
        {
            _isDescending = isDescending;
        }
        #endregion

        #region Process Functions

        protected override int GetKeySelector(FuturesOrderBookRecordModel data)
        {
            // The key is the hash of the price text joined to the exchange, so a price of 101.5 on
            // exchange "X" hashes the string "101.5X", and the same price on two exchanges gives
            // two entries.
            return (data.Price.ToString() + data.Exchange).GetHashCode();
        }

        protected override void ProcessUpdates(IEnumerable<FuturesOrderBookRecordModel> newRecords)
        {
            //the first process is for the updates
            base.ProcessUpdates(updater =>
            {
                foreach (var recordModel in newRecords)
                {
                    // A zero size means the level is gone, so the record is removed by its
                    // computed key.
                    if(recordModel.Size.Equals(decimal.Zero))
                        updater.Remove(recordModel);
                    else
                    {
                        //check if this model exist in the source.
                        var existingRecord = updater.Items.FirstOrDefault(x =>
                            x.Price.Equals(recordModel.Price) && x.Exchange.Equals(recordModel.Exchange));

                        if(existingRecord != null)
                            existingRecord.Size = recordModel.Size;
                        else
                            updater.AddOrUpdate(recordModel);
                    }
                }
            });
        }

        protected override void SetLevelIndexes(IList<FuturesOrderBookRecordModel> records)
        {
            // Indexes are recomputed over every cached record, not just the changed ones, because
            // inserting one price shifts the rank of every price behind it.
            var items = Records.Items.ToList();
            var levelIndexDict = GetIndexes(items, _isDescending);
            
            //don't use {records}.
            //set the level index to all
            foreach (var recordModel in items)
            {
                // The dictionary was built from this same copy of the items, so every price has an
                // entry even when the cache changes meanwhile.
                var levelIndex = levelIndexDict[recordModel.Price];
                recordModel.LevelIndex = levelIndex;
            }
        }

        /// <summary>
        /// Ranks distinct prices in order: prices 10, 11, 11, 12 give 10→0, 11→1, 12→2 when
        /// ascending and 12→0, 11→1, 10→2 when descending, and equal prices on different exchanges
        /// share one level.
        /// </summary>
        private Dictionary<decimal, int> GetIndexes(IList<FuturesOrderBookRecordModel> items, bool isDescending)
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
