using System.Collections.Generic;
using System.Composition;
using DradaLix.Shared;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [Export]
    [DradaLixPacket]
    public sealed class UserEquityAccountLinkInfoUpdateRequest : MessageWithId
    {
        /// <summary>
        /// Leaves AccountNames and User null. The request id is 0 unless the other constructor is
        /// used.
        /// </summary>
        public UserEquityAccountLinkInfoUpdateRequest():
            base(0)
        { }

        public UserEquityAccountLinkInfoUpdateRequest(int requestId):
            base(requestId)
        { }

        /// <summary>
        /// Gets or sets List of strings containing User's account names
        /// </summary>
        public List<string> AccountNames { get; set; }

        /// <summary>
        /// Gets or sets User Name
        /// </summary>
        public string User { get; set; }
    }
}
