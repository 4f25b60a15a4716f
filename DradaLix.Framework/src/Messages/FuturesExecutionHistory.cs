/*
 * Groups an account's execution-history records into one list per message kind, covering orders,
 * sendings, cancels, rejects, trades and positions.
 */
using System.Collections.Generic;
using DradaLix.Interfaces;
using System.Composition;
using DradaLix.Shared.Attributes;


namespace DradaLix.Framework.Messages
{
    public class FuturesExecutionHistory
    {
        /// <summary>
        /// Each list starts empty rather than null, so callers can add to or enumerate it directly
        /// unless a setter replaces it with null.
        /// </summary>
        public List<FuturesAlert> Alerts { get; set; } = new List<FuturesAlert>();

        public List<FuturesCanceled> Canceleds { get; set; } = new List<FuturesCanceled>();

        public List<CancelFuturesOrder> CancelOrders { get; set; } = new List<CancelFuturesOrder>();

        public List<FuturesCancelling> Cancellings { get; set; } = new List<FuturesCancelling>();

        public List<FuturesCancelReject> CancelRejects { get; set; } = new List<FuturesCancelReject>();

        public List<NewFuturesOrder> Orders { get; set; } = new List<NewFuturesOrder>();

        public List<FuturesOrderError> OrderErrors { get; set; } = new List<FuturesOrderError>();

        public List<FuturesPending> Pendings { get; set; } = new List<FuturesPending>();

        public List<FuturesReject> Rejects { get; set; } = new List<FuturesReject>();

        public List<FuturesSending> Sendings { get; set; } = new List<FuturesSending>();

        public List<FuturesTrade> Trades { get; set; } = new List<FuturesTrade>();

        /// <summary>
        /// PositionUpdates and CurrentPositionStates hold the same FuturesPosition type, and only
        /// the list an entry is placed in tells them apart.
        /// </summary>
        public List<FuturesPosition> PositionUpdates { get; set; } = new List<FuturesPosition>();

        public List<FuturesPosition> CurrentPositionStates { get; set; } = new List<FuturesPosition>();
    }
}
