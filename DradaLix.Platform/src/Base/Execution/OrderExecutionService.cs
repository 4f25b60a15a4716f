using System.Collections.Generic;
using DradaLix.Platform.Services;
using DradaLix.Shared;

namespace DradaLix.Platform.Base.Execution
{
    /// <summary>
    /// Sends the orders, cancels and replaces of one market while its execution server is
    /// connected.
    /// </summary>
    public abstract class OrderExecutionService<TAccountService, TOrderEntry>
    {
        #region Constructors

        protected OrderExecutionService(SessionManager sessionManager, TAccountService accountService)
        {
            SessionManager = sessionManager;
            AccountService = accountService;
        }

        #endregion

        #region Properties

        protected SessionManager SessionManager { get; }

        protected TAccountService AccountService { get; }

        /// <summary>
        /// True while the execution channel is connected; set by ProcessExecutionConnectionState.
        /// </summary>
        protected bool IsAvailable { get; private set; }

        /// <summary>
        /// Replaces made as a cancel followed by a new order: each waits here for the outcome of
        /// its cancel.
        /// </summary>
        protected List<ReplaceOrderInfo> WaitingReplaceOrders { get; } = new List<ReplaceOrderInfo>();

        #endregion

        #region Methods

        public abstract void SendOrder(TOrderEntry orderEntry);

        public abstract void SendCancelOrder(long ticketNo, string clientOrderId, string accountName, string stockName);

        public abstract void SendReplaceOrder(TOrderEntry orderEntry, long ticketNo, string clientOrderId);

        public void ProcessExecutionConnectionState(ServerState serverState)
        {
            IsAvailable = serverState.IsConnectedState();
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// The order to cancel and the order to send once it is canceled.
        /// </summary>
        protected class ReplaceOrderInfo
        {
            public string ClientOrderId { get; set; }

            public long TicketNo { get; set; }

            public TOrderEntry OrderEntry { get; set; }
        }

        #endregion
    }
}
