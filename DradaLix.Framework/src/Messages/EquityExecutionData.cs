using System;
using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    /// <summary>
    /// Common base for execution messages. Time and ServerTime are separate values. An unset one
    /// stays DateTime.MinValue and prints as that in ToString.
    /// </summary>
    public abstract class EquityExecutionData : BaseMessage
    {
        /// <summary>
        /// Gets or sets equity account name.
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets time.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets server time.
        /// </summary>
        public DateTime ServerTime { get; set; }
    }
}
