/*
 * Extends the base open update with the position's Symbol and Exchange, and prints them with the
 * inherited reason, last price, open value and times.
 */
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class FuturesPositionOpenUpdate : BaseFuturesPositionOpenUpdate
    {
        public string Symbol { get; set; }
        public string Exchange { get; set; }

        /// <summary>
        /// AccountName and Symbol are joined with +, so a null shows as an empty string.
        /// </summary>
        public override string ToString()
        {
            return
                 "FuturesPositionOpenUpdate:: AccountName: " + AccountName +
                ", Symbol: " + Symbol + ", " +
                 string.Format("{0}: {1}, {2}: {3}, {4}: {5}, ","OpenUpdateReason", OpenUpdateReason, "LastPrice", LastPrice, "Open", Open) +
                string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
