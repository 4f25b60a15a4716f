/*
 * Holds the best bid and the best ask level for one symbol, typed as TopOfBook market data. Both
 * sides can be rebuilt at once: Clear empties them, or they are copied from a full order book
 * cache or from another top-of-book cache. Single updates go through OnLevelDataUpdate, which
 * routes each level by side to the bid or ask handler. A handler drops a level whose price, shares
 * and Mmid match the current side. Otherwise it flags the incoming level as top of book and either
 * builds a new side object from it or updates the existing one.
 */
using System;
using System.Composition;
using DradaLix.Framework.Extensions;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;
using DradaLix.Shared.Utils;

namespace DradaLix.Framework.Messages
{
  [Export, DradaLixPacket]
  public sealed class EquityTopOfBookCache : EquityMarketData
  {
    public EquityLevelData BestBid { get; set; }
    public EquityLevelData BestAsk { get; set; }

    public EquityTopOfBookCache() : base(DradaLix.Shared.EquityMarketDataType.TopOfBook)
    {
    }

    public EquityTopOfBookCache(string symbol)
        : base(DradaLix.Shared.EquityMarketDataType.TopOfBook)
    {
      Symbol = symbol;
    }

    public void Clear()
    {
      // Clear leaves each side as an empty level object with Symbol and side set, not null. Later
      // updates then take the Update path rather than creating new objects.
      BestBid = new EquityLevelData {Symbol = Symbol, LevelDataSide = EquityLevelDataSide.Bid};
      BestAsk = new EquityLevelData {Symbol = Symbol, LevelDataSide = EquityLevelDataSide.Ask};
    }

    public void ResetFromFullOrderBookCache(EquityFullOrderBookCache equityFullOrderBookCache)
    {
      // Either side becomes null when FirstOrDefaultSynchronized returns null for it, because the
      // null-conditional operator skips Copy.
      BestBid = equityFullOrderBookCache.FirstOrDefaultSynchronized(EquityLevelDataSide.Bid)?.Copy();
      BestAsk = equityFullOrderBookCache.FirstOrDefaultSynchronized(EquityLevelDataSide.Ask)?.Copy();
    }

    public void ResetCache(EquityTopOfBookCache equityTopOfBookCache)
    {
      // Takes Copy() of each side of the source cache. A null side in the source leaves the
      // matching side here null.
      BestBid = equityTopOfBookCache.BestBid?.Copy();
      BestAsk = equityTopOfBookCache.BestAsk?.Copy();
    }

    public void OnLevelDataUpdate(EquityLevelData equityLevelData)
    {
      // A level whose side is neither Bid nor Ask falls through the switch and is ignored.
      switch (equityLevelData.LevelDataSide)
      {
        case EquityLevelDataSide.Bid:
          ProcessBidUpdate(equityLevelData);
          return;

        case EquityLevelDataSide.Ask:
          ProcessAskUpdate(equityLevelData);
          return;
      }
    }

    private void ProcessBidUpdate(EquityLevelData equityLevelData)
    {
      // A duplicate update returns here, before the TopOfBook flag is set, so an unchanged level
      // object is left as the caller passed it.
      if (BestBid != null && AreOrderEquals(BestBid, equityLevelData))
      {
        return;
      }

      // Marks the caller's incoming object itself, not a copy. The bitwise OR keeps any Level
      // flags it already had.
      equityLevelData.Level |= EquityLevel.TopOfBook;

      if (BestBid == null)
      {
        // The first bid update after construction, or after a reset that left this side null,
        // builds the side from the incoming level.
        BestBid = new EquityLevelData(equityLevelData);
      }
      else
      {
        BestBid.Update(equityLevelData);
      }
    }

    /// <summary>
    /// Same steps as ProcessBidUpdate, applied to the ask side.
    /// </summary>
    private void ProcessAskUpdate(EquityLevelData equityLevelData)
    {
      if (BestAsk != null && AreOrderEquals(BestAsk, equityLevelData))
      {
        return;
      }

      equityLevelData.Level |= EquityLevel.TopOfBook;

      if (BestAsk == null)
      {
        BestAsk = new EquityLevelData(equityLevelData);
      }
      else
      {
        BestAsk.Update(equityLevelData);
      }
    }

    /// <summary>
    /// Price is compared with the Equal extension instead of ==. Shares must match exactly, and
    /// Mmid is compared ordinally, with two null values counting as equal.
    /// </summary>
    private static bool AreOrderEquals(EquityLevelData first, EquityLevelData second)
    {
      return first.Price.Equal(second.Price)
             && first.Shares == second.Shares
             && string.Equals(first.Mmid, second.Mmid);
    }
  }
}
