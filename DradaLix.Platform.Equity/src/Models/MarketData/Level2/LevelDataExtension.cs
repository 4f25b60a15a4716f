/*
 * Converts a raw level-2 message into a book record model.
 */
using System;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Equity.Models.MarketData.Level2
{
    public static class LevelDataExtension
    {
        /// <summary>
        /// Price is rounded to four decimals, and Level2RecordModel compares and hashes that
        /// rounded value exactly. LevelIndex stays -1 and the order-related fields stay at their
        /// defaults.
        /// </summary>
        public static Level2RecordModel ToLevel2RecordModel(this EquityLevelData level2)
        {
            return new Level2RecordModel
            {
                Level2Side = level2.LevelDataSide,
                Price = Math.Round(level2.Price, 4),
                Symbol = level2.Symbol,
                Shares = level2.Shares,
                Mmid = level2.Mmid
            };
        }
    }
}
