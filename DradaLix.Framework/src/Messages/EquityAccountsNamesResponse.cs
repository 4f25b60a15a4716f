/*
 * Reply message that lists account names under the id of the request it answers.
 */
using System.Collections.Generic;
using System.Composition;
using DradaLix.Interfaces;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export, DradaLixPacket]
    public sealed class EquityAccountsNamesResponse : MessageWithId
    {
        public EquityAccountsNamesResponse() : base(0) { }
        public EquityAccountsNamesResponse(int requestId, List<string> accountNames) : base(requestId)
        {
            RequestId = requestId;
            // The caller's list is stored by reference, so later changes to it show in the
            // message. Null is accepted as given.
            AccountNames = accountNames;
        }

        public List<string> AccountNames { get; set; }
    }
}
