/*
 * Request message that carries a batch of positions to insert under one request id.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class PositionInsertRequest : MessageWithId
    {
        public PositionInsertRequest() : base(0) { }
        public PositionInsertRequest(int requestId) : base(requestId) { }

        /// <summary>
        /// The list starts empty rather than null, so entries can be added right after
        /// construction. Assigning a new list replaces it.
        /// </summary>
        public List<PositionDataForInsert> PositionsList { get; set; } = new List<PositionDataForInsert>();
    }
}
