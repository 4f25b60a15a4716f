/*
 * Request message for one order's status. It names the account and identifies the order by client
 * order id, by a nullable ticket number, or by both. Neither is required here.
 */
using System.Composition;
using DradaLix.Shared.Attributes;

namespace DradaLix.Framework.Messages
{
    [DradaLixPacket, Export]
    public class CryptoOrderStatusRequest : MessageWithId
    {
        public string AccountName { get; set; }

        public string ClientOrderId { get; set; }

        public long? TicketNo { get; set; }

        public CryptoOrderStatusRequest() : base(0)
        {
        }

        public CryptoOrderStatusRequest(int requestId) : base(requestId)
        {
        }
    }
}
