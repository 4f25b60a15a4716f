/*
 * Message reporting a new Open value for a named equity account, along with the reason for the
 * update.
 */
using System.Composition;
using DradaLix.Shared.Attributes;
using DradaLix.Shared;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public class EquityAccountOpenUpdate : ClientData
    {
        public string AccountName { get; set; }

        public double Open { get; set; }

        public EquityOpenUpdateReason OpenUpdateReason { get; set; }
    }
}
