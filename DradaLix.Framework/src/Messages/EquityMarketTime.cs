/*
 * Message carrying a single market timestamp, exported for composition and marked as a packet
 * type.
 */
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;
using System;
using System.Composition;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class EquityMarketTime : BaseMessage
    {
        public DateTime Time { get; set; }
    }
}
