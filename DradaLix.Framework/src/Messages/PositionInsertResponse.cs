/*
 * Reply to a position insert request that reports an overall status and a comment, and splits the
 * positions into inserted and failed lists.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class PositionInsertResponse : MessageWithId
    {
        public PositionInsertResponse() : base(0) { }
        public PositionInsertResponse(int id) : base(id) { }

        public string Comment { get; set; }

        public RequestResultType Status { get; set; }

        /// <summary>
        /// Both lists start empty, so a reply with no inserts or no failures reads as empty lists
        /// rather than null unless a caller assigns null.
        /// </summary>
        public List<PositionDataForInsert> InsertedPositions { get; set; } = new List<PositionDataForInsert>();
        public List<PositionDataForInsert> FailedPositions { get; set; } = new List<PositionDataForInsert>();

    }
}
