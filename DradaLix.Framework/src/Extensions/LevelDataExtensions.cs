/*
 * Copies every field of one EquityLevelData onto another in place. An existing instance can take
 * on new level values while callers keep holding the same reference.
 */
using System;
using System.Collections.Concurrent;
using DradaLix.Framework.Messages;

namespace DradaLix.Framework.Extensions
{
    public static class LevelDataExtensions
    {
        public static void Update(this EquityLevelData destination, EquityLevelData source)
        {
            // Both null checks run before any assignment, so a null argument throws without
            // leaving the destination partly overwritten.
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            destination.Symbol = source.Symbol;
            destination.Price = source.Price;
            destination.Shares = source.Shares;
            destination.Mmid = source.Mmid;
            destination.Time = source.Time;
            destination.LevelDataSide = source.LevelDataSide;
            destination.Level = source.Level;
        }
    }
}
