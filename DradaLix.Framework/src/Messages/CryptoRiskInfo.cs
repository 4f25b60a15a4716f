/*
 * Holds a named set of crypto risk limits and switches, such as a maximum buying power, an
 * autoclose level, a maximum loss per day, and a buying power multiplier with a flag to use it.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public sealed class CryptoRiskInfo : ClientData
    {
        public string RiskInfoName { get; set; }

        public decimal CryptoMaxBp { get; set; }

        public decimal CryptoAutoclose { get; set; }

        public decimal CryptoMaxLossPerDay { get; set; }

        public decimal CryptoBpMultiplier { get; set; }

        public bool UseCryptoBpMultiplier { get; set; }

        public bool CancelPendingsOnPositionClose { get; set; }

        /// <summary>
        /// Not initialized, so it is null until set. ToString leaves out this list and
        /// CancelPendingsOnPositionClose.
        /// </summary>
        public List<string> AvailableRoutes { get; set; }

        public override string ToString()
        {
            return $"{nameof(RiskInfoName)}: {RiskInfoName}, {nameof(CryptoMaxBp)}: {CryptoMaxBp}, {nameof(CryptoAutoclose)}: {CryptoAutoclose}, " +
                   $"{nameof(CryptoMaxLossPerDay)}: {CryptoMaxLossPerDay}, {nameof(CryptoBpMultiplier)}: {CryptoBpMultiplier}, {nameof(UseCryptoBpMultiplier)}: {UseCryptoBpMultiplier}";
        }

    }
}
