/*
 * Holds a symbol's ticker summary: best bid and ask, last trade price and size, high, low, open,
 * volume, and the open and close times. Reset clears these values back to zero, an empty exchange
 * and minimum times.
 */
using System;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoTicker : CryptoMarketData
    {
        #region Constructors

        public CryptoTicker() : base(CryptoMarketDataType.Ticker)
        {
        }

        #endregion

        #region Public Properties

        public DateTime OpenTime { get; set; }
        public DateTime CloseTime { get; set; }

        public decimal BestBidPrice { get; set; }
        public decimal BestBidSize { get; set; }
        public decimal BestAskPrice { get; set; }
        public decimal BestAskSize { get; set; }

        public decimal LastPrice { get; set; }
        public decimal LastSize { get; set; }

        public decimal High { get; set; }
        public decimal Low { get; set; }
        public decimal Open { get; set; }
        public decimal Volume { get; set; }

        #endregion

        /// <summary>
        /// Clears Exchange to an empty string but leaves Symbol and the market data type as they
        /// were. Every price, size and volume becomes zero, and both times become
        /// DateTime.MinValue.
        /// </summary>
        public void Reset()
        {
            Exchange = string.Empty;
            Open = decimal.Zero;
            BestAskPrice = decimal.Zero;
            BestAskSize = decimal.Zero;
            BestBidPrice = decimal.Zero;
            BestBidSize = decimal.Zero;
            OpenTime = DateTime.MinValue;
            CloseTime = DateTime.MinValue;
            LastPrice = decimal.Zero;
            LastSize = decimal.Zero;
            High = decimal.Zero;
            Low = decimal.Zero;
            Volume = decimal.Zero;
        }

        /// <summary>
        /// Lists every field on one line, each labelled by name.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(CryptoTicker)}: Symbol: {Symbol}, {nameof(Exchange)}: {Exchange}, Open: {Open}, Last Price: {LastPrice}, Last Size: {LastSize}, " +
                   $"High: {High}, Low: {Low}, Volume: {Volume}, Best Bid Price: {BestBidPrice}, Best Bid Size: {BestBidSize}, " +
                   $"Best Ask Price: {BestAskPrice}, Best Ask Size: {BestAskSize}, Open Time: {OpenTime}, Close Time: {CloseTime}";
        }
    }
}
