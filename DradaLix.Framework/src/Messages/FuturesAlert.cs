/*
 * Sealed execution message that carries a free-text Message for an account.
 */
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class FuturesAlert : FuturesExecutionData
    {
        public string Message { get; set; }

        /// <summary>
        /// Prints account, message and both timestamps on one line.
        /// </summary>
        public override string ToString()
        {
            return $"FuturesAlert:: AccountName: {AccountName}, Message: {Message}, {nameof(Time)}: {Time}, {nameof(ServerTime)}: {ServerTime}";
        }
    }
}
