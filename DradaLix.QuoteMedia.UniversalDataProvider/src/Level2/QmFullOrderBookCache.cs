/*
 * Keeps a live order book for one symbol and builds price-level snapshots from it. Each incoming
 * book order first passes an entitlement check per market. It is then either added or updated by
 * OrderId, and it sits both in the id store and in a per-MMID sorted group, which share the same
 * QmOrder instance. Deletes remove it from both. Maker quotes are kept separately, one per MMID
 * and side. BuildOrderBook merges orders and maker quotes into bid and ask levels keyed by rounded
 * price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuoteMedia.Streamer.Message.Marketdata;
using DradaLix.Framework.Messages;

namespace DradaLix.QuoteMedia.UniversalDataProvider.Level2
{
    class QmFullOrderBookCache
    {
        //store for MY streamer 
        private readonly Dictionary<string, string> _myStreamerEntitlementsStore;
        /// <summary>
        /// Every order here is also in exactly one MMID group, because CreateBookOrder adds to both
        /// collections and DeleteBookOrder removes from both.
        /// </summary>
        private readonly Dictionary<string, QmOrder> _ordersStore;
        /// <summary>
        /// Per-MMID sets ordered by QmOrderComparer; a SortedSet finds members for Remove through
        /// that comparer, not by reference.
        /// </summary>
        private readonly Dictionary<string, SortedSet<QmOrder>> _groupedOrders;
        /// <summary>
        /// Holds at most one quote per MMID and side, which StoreMaker enforces.
        /// </summary>
        private readonly List<MarketMaker> _makerStore;
        private readonly string _symbol;

        /// <summary>
        /// The symbol only labels the snapshots that BuildOrderBook returns.
        /// </summary>
        public QmFullOrderBookCache(string symbol)
        {
            _symbol = symbol;
            _ordersStore = new Dictionary<string, QmOrder>();
            _groupedOrders = new Dictionary<string, SortedSet<QmOrder>>();
            _makerStore = new List<MarketMaker>();
            _myStreamerEntitlementsStore = new Dictionary<string, string>();
        }

        /// <summary>
        /// A later entitlement for the same market overwrites the earlier one.
        /// </summary>
        public void ModifyEntitlements(Entitlement entitlement)
        {
            _myStreamerEntitlementsStore[entitlement.Market] = entitlement.Subscription;
        }

        /// <summary>
        /// Applies entitlement filtering, then either creates or updates the order depending on
        /// whether its OrderId is already stored.
        /// </summary>
        public void ApplyBookOrder(BookOrder order)
        {
            // A market with no stored entitlement yet, like a blank stored subscription, accepts
            // orders from any subscription.
            if (_myStreamerEntitlementsStore.TryGetValue(order.Market, out var subscription) &&
                !order.Subscription.Equals(subscription, StringComparison.InvariantCultureIgnoreCase) &&
                !string.IsNullOrWhiteSpace(subscription))
                return;

            // An OrderId seen before is treated as an update even if its MMID or side now differs.
            if (!_ordersStore.ContainsKey(order.OrderId))
                CreateBookOrder(order);
            else
                ModifyBookOrder(order);
        }

        /// <summary>
        /// Dictionary.Add would throw on a duplicate id, but ApplyBookOrder only calls this for
        /// unseen ids.
        /// </summary>
        private void CreateBookOrder(BookOrder order)
        {
            //store orders
            var qmOrder = new QmOrder(order);
            _ordersStore.Add(order.OrderId, qmOrder);

            //grouping order by key
            if (!_groupedOrders.TryGetValue(order.MMID, out var mmidGroup))
            {
                // A group is created the first time an MMID appears.
                mmidGroup = new SortedSet<QmOrder>(new QmOrderComparer());
                _groupedOrders.Add(order.MMID, mmidGroup);
            }
            mmidGroup.Add(qmOrder);
        }

        private void ModifyBookOrder(BookOrder order)
        {
            // The indexer cannot miss here, because ApplyBookOrder checked ContainsKey first.
            var existingOrder = _ordersStore[order.OrderId];

            //ignore if no price and size changes made
            if (!existingOrder.IsPriceSizeChanged(order))
                return;

            //update grouping if mmid or price changed
            if (existingOrder.IsKeyUpdated(order))
            {
                // Removal uses the stored MMID and runs before Update, so the set still sees the
                // values the order was inserted with. An old group emptied here is left in place,
                // unlike in DeleteBookOrder.
                _groupedOrders[existingOrder.Order.MMID].Remove(existingOrder);

                if (!_groupedOrders.TryGetValue(order.MMID, out var mmidGroup))
                {
                    mmidGroup = new SortedSet<QmOrder>(new QmOrderComparer());
                    _groupedOrders.Add(order.MMID, mmidGroup);
                }

                mmidGroup.Add(existingOrder);
            }

            // The new values are written into the same QmOrder instance that both collections
            // reference.
            existingOrder.Update(order);
        }

        /// <summary>
        /// Maker quotes never change orders; in BuildOrderBook they only fill price levels that no
        /// order already occupies.
        /// </summary>
        public void StoreMaker(MarketMaker message)
        {
            // A maker's earlier quote on the same side is replaced by the new one.
            _makerStore.RemoveAll(m => m.MMID == message.MMID && m.BidInd == message.BidInd);
            _makerStore.Add(message);
        }

        /// <summary>
        /// An unknown OrderId is ignored. An MMID group left empty is dropped, so a maker with no
        /// orders keeps no entry.
        /// </summary>
        public void DeleteBookOrder(BookDelete message)
        {
            if (!_ordersStore.ContainsKey(message.OrderId))
                return;

            var order = _ordersStore[message.OrderId];

            if (_groupedOrders.TryGetValue(order.Order.MMID, out var mmidOrders))
            {
                mmidOrders.Remove(order);

                if (mmidOrders.Count == 0)
                    _groupedOrders.Remove(order.Order.MMID);
            }

            _ordersStore.Remove(message.OrderId);

        }

        /// <summary>
        /// Builds levels in two passes, orders first and maker quotes second. Levels are keyed by
        /// price rounded to two decimals, and each level shows the unrounded price of its first
        /// contributor. For example, bids at 10.004 and 9.996 both key to 10.00 and land in one
        /// level. The lists follow dictionary enumeration order, not price order.
        /// </summary>
        public EquityFullOrderBookCache BuildOrderBook()
        {
            var bidLevels = new Dictionary<double, EquityOrders>();
            var askLevels = new Dictionary<double, EquityOrders>();

            foreach (var order in _ordersStore.Values)
            {
                // Any BidInd other than "B" is treated as an ask.
                if (order.Order.BidInd == "B") //bid
                {
                    var price = Math.Round(order.Order.Price, 2);

                    if (!bidLevels.TryGetValue(price, out var level))
                    {
                        level = new EquityOrders()
                        {
                            Price = order.Order.Price,
                            Side = EquityOrderSide.Bids
                        };
                        bidLevels.Add(price, level);
                    }

                    // Entry time is cut to whole seconds.
                    level.List.Add(new EquityOrder
                    {
                        MMID = order.Order.MMID,
                        EntryTime = new TimeOfDay(order.Order.EntryTime.Hours,
                            order.Order.EntryTime.Minutes,
                            order.Order.EntryTime.Seconds),
                        Size =order.Order.Size
                    });
                }
                else
                {
                    var price = Math.Round(order.Order.Price, 2);

                    if (!askLevels.TryGetValue(price, out var level))
                    {
                        level = new EquityOrders()
                        {
                            Price = order.Order.Price,
                            Side = EquityOrderSide.Asks
                        };
                        askLevels.Add(price, level);
                    }

                    level.List.Add(new EquityOrder
                    {
                        MMID = order.Order.MMID,
                        EntryTime = new TimeOfDay(order.Order.EntryTime.Hours,
                            order.Order.EntryTime.Minutes,
                            order.Order.EntryTime.Seconds),
                        Size = order.Order.Size
                    });
                }
            }

            // A maker quote only creates a new level and is skipped when its rounded price already
            // has one. For example, with an order bid at 10.00, a maker bid at 10.001 rounds to
            // 10.00 and is dropped.
            foreach (var el in _makerStore)
            {
                if (el.BidInd == "B") //bid
                {
                    var price = Math.Round(el.Price, 2);

                    if (!bidLevels.TryGetValue(price, out var level))
                    {
                        level = new EquityOrders()
                        {
                            Price = el.Price,
                            Side = EquityOrderSide.Bids
                        };
                        bidLevels.Add(price, level);
                    }
                    else
                        continue;

                    level.List.Add(new EquityOrder
                    {
                        MMID = el.MMID,
                        EntryTime = new TimeOfDay(el.EntryTime.Hours, el.EntryTime.Minutes, el.EntryTime.Seconds),
                        Size = el.Size
                    });
                }
                else
                {
                    var price = Math.Round(el.Price, 2);

                    if (!askLevels.TryGetValue(price, out var level))
                    {
                        level = new EquityOrders()
                        {
                            Price = el.Price,
                            Side = EquityOrderSide.Asks
                        };
                        askLevels.Add(price, level);
                    }
                    else
                        continue;

                    level.List.Add(new EquityOrder
                    {
                        MMID = el.MMID,
                        EntryTime = new TimeOfDay(el.EntryTime.Hours, el.EntryTime.Minutes, el.EntryTime.Seconds),
                        Size = el.Size
                    });
                }
            }

            // The returned lists and levels are built fresh on every call.
            return new EquityFullOrderBookCache()
            {
                Symbol = _symbol,
                BidLevels = bidLevels.Values.ToList(),
                AskLevels = askLevels.Values.ToList()
            };
        }
    }
}
