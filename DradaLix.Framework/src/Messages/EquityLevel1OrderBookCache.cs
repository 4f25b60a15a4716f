/*
 * Keeps a level-1 top of book for one symbol, holding one entry per Mmid on each side in
 * dictionaries keyed by Mmid and guarded by a single lock. Updates arrive through
 * OnLevelDataUpdate, which replaces an Mmid's entry only when the new price is at least as good.
 * The reset methods instead rebuild a side wholesale from a list, a full order book or another
 * level-1 cache. BidBox and AskBox expose each side as a new list taken under the lock.
 */
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using DradaLix.Shared.Utils;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class EquityLevel1OrderBookCache : EquityMarketData
    {
        /// <summary>
        /// The getter returns a fresh list, so changes to that list never reach the cache. The
        /// setter treats null as empty and keeps only the last entry for each Mmid.
        /// </summary>
        public List<EquityLevelData> BidBox
        {
            get
            {
                lock (SyncRoot)
                {
                    return BidOrders.Values.ToList();
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    ResetCollection(BidOrders, value ?? new List<EquityLevelData>());
                }
            }
        }

        public List<EquityLevelData> AskBox
        {
            get
            {
                lock (SyncRoot)
                {
                    return AskOrders.Values.ToList();
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    ResetCollection(AskOrders, value ?? new List<EquityLevelData>());
                }
            }
        }

        private object SyncRoot { get; } = new object();

        private Dictionary<string, EquityLevelData> BidOrders { get; } = new Dictionary<string, EquityLevelData>();
        private Dictionary<string, EquityLevelData> AskOrders { get; } = new Dictionary<string, EquityLevelData>();

        public EquityLevel1OrderBookCache()
            : base(EquityMarketDataType.Level1)
        {
        }

        public EquityLevel1OrderBookCache(string symbol) : base(EquityMarketDataType.Level1)
        {
            Symbol = symbol;
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                BidOrders.Clear();
                AskOrders.Clear();
            }
        }

        public void ResetFromFullOrderBookCache(EquityFullOrderBookCache equityFullOrderBookCache)
        {
            // Within each Mmid, bids are ordered highest price first and asks lowest first, so
            // FirstOrDefault below picks that Mmid's best level; for example, bids at 10.01 and
            // 10.03 for one Mmid keep 10.03. These queries are lazy and are enumerated inside the
            // lock by ResetCollection.
            var bidDefaultExg = equityFullOrderBookCache.BidBox.GroupBy(level2 => level2.Mmid)
                .Select(group => group.OrderByDescending(level2 => level2.Price));

            var askDefaultExg = equityFullOrderBookCache.AskBox.GroupBy(level2 => level2.Mmid)
                .Select(group => group.OrderBy(level2 => level2.Price));

            lock (SyncRoot)
            {
                ResetCollection(BidOrders, bidDefaultExg.Select(bid => bid.FirstOrDefault()));
                ResetCollection(AskOrders, askDefaultExg.Select(ask => ask.FirstOrDefault()));
            }
        }

        /// <summary>
        /// Each side is read under the other cache's lock and written under this one's, one side at
        /// a time, so the two sides are not replaced as a single atomic step.
        /// </summary>
        public void ResetCache(EquityLevel1OrderBookCache equityLevel1OrderBookCache)
        {
            BidBox = equityLevel1OrderBookCache.BidBox;
            AskBox = equityLevel1OrderBookCache.AskBox;
        }

        /// <summary>
        /// Clears the target first and then stores entries by Mmid, so a later entry with the same
        /// Mmid overwrites an earlier one.
        /// </summary>
        private static void ResetCollection(
            System.Collections.IDictionary target,
            IEnumerable<EquityLevelData> source)
        {
            target.Clear();

            if (source != null)
            {
                foreach (var each in source)
                {
                    target[each.Mmid] = each;
                }
            }
        }

        /// <summary>
        /// An accepted update is flagged TopOfBook on the passed object itself. The flag is set
        /// after the lock is released, when the object is already stored in the dictionary.
        /// </summary>
        public void OnLevelDataUpdate(EquityLevelData equityLevelData)
        {
            bool isRenew;
            lock (SyncRoot)
            {
                isRenew = equityLevelData.LevelDataSide == EquityLevelDataSide.Bid ?
                    OnLevelDataUpdate(BidOrders, equityLevelData, BidRecordUpdateCheck) :
                    OnLevelDataUpdate(AskOrders, equityLevelData, AskRecordUpdateCheck);
            }

            if (isRenew)
            {
                equityLevelData.Level |= EquityLevel.TopOfBook;
            }
        }

        private static bool OnLevelDataUpdate(
            IDictionary<string, EquityLevelData> topOfBookCollection,
            EquityLevelData equityLevelDataUpdate,
            System.Func<EquityLevelData, EquityLevelData, bool> recordUpdateCheckFunc)
        {
            // An Mmid with no stored entry always accepts the update.
            topOfBookCollection.TryGetValue(equityLevelDataUpdate.Mmid, out EquityLevelData currentTopOfBook);

            if (currentTopOfBook == null)
            {
                topOfBookCollection[equityLevelDataUpdate.Mmid] = equityLevelDataUpdate;
                return true;
            }

            // A rejected update leaves the stored entry unchanged and returns false.
            if (!recordUpdateCheckFunc(currentTopOfBook, equityLevelDataUpdate))
            {
                return false;
            }

            topOfBookCollection[equityLevelDataUpdate.Mmid] = equityLevelDataUpdate;
            return true;
        }

        /// <summary>
        /// A bid replaces the stored one when the stored price is LessEqual to the new price. For
        /// example, with 10.00 stored, a new 10.02 is accepted and 9.99 is rejected; an equal price
        /// also replaces the entry.
        /// </summary>
        private static bool BidRecordUpdateCheck(EquityLevelData currentRecord, EquityLevelData newRecord)
        {
            return currentRecord.Price.LessEqual(newRecord.Price);
        }

        /// <summary>
        /// Mirror of the bid check: an ask replaces the stored one when the stored price is
        /// GreaterEqual to the new price, so equal or lower asks win.
        /// </summary>
        private static bool AskRecordUpdateCheck(EquityLevelData currentRecord, EquityLevelData newRecord)
        {
            return currentRecord.Price.GreaterEqual(newRecord.Price);
        }
    }
}
