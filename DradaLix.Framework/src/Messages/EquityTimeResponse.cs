/*
 * Reply message that carries UTC, server and market times under the id of the request it answers.
 */
using System;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Interfaces.Messages;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public class EquityTimeResponse : MessageWithId
    {
        public EquityTimeResponse() : base(0){}
        public EquityTimeResponse(int requestId) : base(requestId) { }
        /// <summary>
        /// All three times are plain DateTime values. Nothing in this file sets or checks their
        /// Kind, so UtcTime being UTC depends on whoever fills it.
        /// </summary>
        public DateTime UtcTime { get; set; }
        /// <summary>
        /// DradaLix server time.
        /// </summary>
        public DateTime ServerTime { get; set; }
        /// <summary>
        /// Market time.
        /// </summary>
        public DateTime MarketTime { get; set; }
    }
}
