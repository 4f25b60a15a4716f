/*
 * Named set of futures risk settings sent as a packet: buying-power limit, auto-close and daily
 * loss levels, an optional buying-power multiplier with its on/off flag, and a list of allowed
 * routes.
 */
using System.Collections.Generic;
using DradaLix.Shared.Attributes;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesRiskInfo : ClientData
    {
        public  string         RiskInfoName { get; set; }
        public bool            CancelPendingsOnPositionClose { get; set; }

        public decimal         FuturesMaxBp { get; set; }
        public decimal         FuturesAutoclose { get; set; }
        public decimal         FuturesMaxLossPerDay { get; set; }
        public decimal         FuturesBpMultiplier { get; set; }
        public bool            UseFuturesBpMultiplier { get; set; }
        public List<string>    AvailableRoutes { get; set; }

        /// <summary>
        /// Writes "Name: value" pairs joined by commas; the decimals are formatted with the current
        /// culture, as string interpolation does by default.
        /// </summary>
        public override string ToString() => $"{nameof (RiskInfoName)}: {RiskInfoName}, {nameof (FuturesMaxBp)}: {FuturesMaxBp}, {nameof(FuturesAutoclose)}: {FuturesAutoclose}, " +
                         $"{nameof (FuturesMaxLossPerDay)}: {FuturesMaxLossPerDay}, {nameof(FuturesBpMultiplier)}: {FuturesBpMultiplier}, {nameof(UseFuturesBpMultiplier)}: {UseFuturesBpMultiplier}, {nameof(AvailableRoutes)}: {AvailableRoutes}";
    }
}
