/*
 * Names the two reasons a crypto quote update can carry: BboBid or BboAsk.
 */
namespace DradaLix.Framework.Messages
{
    public enum CryptoQuoteUpdateReason
	{
		BboBid,
		BboAsk
	}
}
