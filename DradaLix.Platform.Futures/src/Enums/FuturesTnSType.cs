/*
 * Byte codes for entry kinds: trade sides use ASCII letters, while bid and ask use small flag
 * values.
 */
namespace DradaLix.Platform.Futures.Enums {
    public enum FuturesTnSType : byte {
        None,
        Buy = (byte)'B',
        Sell = (byte)'S',
        SSell = (byte)'T',
        BboBid = 0x4,
        BboAsk = 0x8
    }
}
