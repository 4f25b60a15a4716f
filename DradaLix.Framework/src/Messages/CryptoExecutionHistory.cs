/*
 * Groups the execution events of crypto orders into one list per message kind, such as orders,
 * cancels, rejects, sendings, trades and positions. Each list starts empty rather than null, so
 * callers can add to or enumerate any of them without a null check unless a list is replaced with
 * null.
 */
using System.Collections.Generic;

namespace DradaLix.Framework.Messages
{
    public class CryptoExecutionHistory
    {
        public List<CryptoAlert> Alerts { get; set; } = new List<CryptoAlert>();
        public List<CryptoCanceled> Canceleds { get; set; } = new List<CryptoCanceled>();
        public List<CancelCryptoOrder> CancelOrders { get; set; } = new List<CancelCryptoOrder>();
        public List<CryptoCancelling> Cancellings { get; set; } = new List<CryptoCancelling>();
        public List<CryptoCancelReject> CancelRejects { get; set; } = new List<CryptoCancelReject>();
        public List<NewCryptoOrder> Orders { get; set; } = new List<NewCryptoOrder>();
        public List<CryptoOrderError> OrderErrors { get; set; } = new List<CryptoOrderError>();
        public List<CryptoPending> Pendings { get; set; } = new List<CryptoPending>();
        public List<CryptoReject> Rejects { get; set; } = new List<CryptoReject>();
        public List<CryptoSending> Sendings { get; set; } = new List<CryptoSending>();
        public List<CryptoTrade> Trades { get; set; } = new List<CryptoTrade>();
        /// <summary>
        /// Both position lists use the same element type, and the code here does not decide which
        /// list an entry belongs in.
        /// </summary>
        public List<CryptoPosition> PositionUpdates { get; set; } = new List<CryptoPosition>();
        public List<CryptoPosition> CurrentPositionStates { get; set; } = new List<CryptoPosition>();

    }
}
