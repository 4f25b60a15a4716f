using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Sent by an execution server to a client application in case of alert.
    /// </summary>
    [Export]
    [DradaLixPacket]
    public sealed class EquityAlert : EquityExecutionData
    {
        /// <summary>
        /// Gets or sets string message of alert.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Message is printed between AccountName and the times. A null Message prints as empty
        /// text, for example "Message: , ".
        /// </summary>
        public override string ToString()
        {
            return "EquityAlert:: " + "AccountName: " + AccountName + ", " + 
                   "Message: " + Message + ", " +
                   string.Format("{0}: {1}, {2}: {3}", "Time", Time, "ServerTime", ServerTime);
        }
    }
}
