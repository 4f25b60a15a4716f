/*
 * Abstract base of futures execution messages, holding an account name and two DateTime stamps,
 * Time and ServerTime.
 */
using System;
using DradaLix.Interfaces;

namespace DradaLix.Framework.Messages
{
    public abstract class FuturesExecutionData : BaseMessage
    {
        public string AccountName { get; set; }
        public DateTime Time { get; set; }
        public DateTime ServerTime { get; set; }
    }
}
