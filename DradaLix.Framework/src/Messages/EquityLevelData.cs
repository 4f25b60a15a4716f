/*
 * Holds one book level quoted by one market maker and can duplicate itself. The copy constructor
 * and Copy put every property into a new object, so a level can be changed without touching the
 * one it came from.
 */
using System;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// One price level of an equity book, quoted by one market maker.
    /// </summary>
    [DradaLixPacket, Export]
    public sealed class EquityLevelData : BaseMessage
    {
        #region Constructors

        public EquityLevelData()
        {
        }

        /// <summary>
        /// Copies the properties one by one, so a property added to the class must be added here
        /// too, or Copy leaves it at its default; a null source throws NullReferenceException.
        /// </summary>
        public EquityLevelData(EquityLevelData source)
        {
            Symbol = source.Symbol;
            Price = source.Price;
            Shares = source.Shares;
            Mmid = source.Mmid;
            Time = source.Time;
            LevelDataSide = source.LevelDataSide;
            Level = source.Level;
        }

        #endregion

        #region Properties

        public string Symbol { get; set; }

        public double Price { get; set; }

        public int Shares { get; set; }

        public string Mmid { get; set; }

        public DateTime Time { get; set; }

        public EquityLevelDataSide LevelDataSide { get; set; }

        public EquityLevel Level { get; set; }

        #endregion

        #region Methods

        public EquityLevelData Copy()
        {
            return new EquityLevelData(this);
        }

        #endregion
    }
}
