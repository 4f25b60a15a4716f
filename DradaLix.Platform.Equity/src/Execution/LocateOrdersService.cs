/*
 * Keeps the session's locate orders in a cache keyed by transaction number and sends locate
 * requests to the equity execution client. A history load replaces the whole cache, while each
 * live locate message adds a new model or updates the matching one. A filled status raises
 * OnLocateOrderFilled with the symbol. Outgoing quote and order requests are stamped with the
 * current user and account from AccountService and go through the session that SessionManager
 * holds at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DynamicData;
using DradaLix.Platform.Equity.Management;
using DradaLix.Platform.Equity.Models.ExecutionData;
using DradaLix.Framework;
using DradaLix.Framework.Messages;
using DradaLix.Shared;

namespace DradaLix.Platform.Equity.Execution
{
    /// <summary>
    /// One shared instance is exported, so all importers see the same cache and events.
    /// </summary>
    [Export(typeof(LocateOrdersService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LocateOrdersService
    {
        private SessionManager _sessionManager;
        private readonly SourceList<string> _hardToBorrowSymbols = new SourceList<string>();
        public event Action OnHardToBorrowSymbolsChanged;
        public event EventHandler<string> OnLocateOrderFilled;
        /// <summary>
        /// Keyed by the string transaction number, so a model with a number already present
        /// replaces the earlier one rather than adding a row.
        /// </summary>
        private readonly SourceCache<LocateOrderModel, string> _records
            = new SourceCache<LocateOrderModel, string>(order => order.TransactionNo);

        private AccountService _accountService;

        [ImportingConstructor]
        public LocateOrdersService(SessionManager sessionManager, AccountService accountService)
        {
            _sessionManager = sessionManager;
            _accountService = accountService;
        }

        public IObservableList<string> HardToBorrowSymbols => _hardToBorrowSymbols;
        public IObservableCache<LocateOrderModel, string> Records => _records;


        /// <summary>
        /// Clear runs outside the Edit, so subscribers see the empty cache first and then the whole
        /// history as one batch.
        /// </summary>
        internal void ProcessHistory(EquityExecutionHistory executionHistory)
        {
            _records.Clear();
            _records.Edit(innerList =>
            {
                ProcessPendingOrdersHistory(innerList, executionHistory);
            });
        }

        internal void ProcessLocateOrder(LocateOrder locateOrder)
        {
            // The message's transaction number is turned into a string to match the cache key.
            var locateModel = _records.Items.FirstOrDefault(pendingModel => pendingModel.TransactionNo == locateOrder.TransactionNo.ToString());
            if (locateModel == null)
            {
                var model = new LocateOrderModel(locateOrder);
                model.Update(locateOrder);
                _records.AddOrUpdate(model);
            }
            else
            {
                locateModel.Update(locateOrder);
            }

            // Raised on every message whose status is filled, so a repeated filled message raises
            // the event again.
            if (locateOrder.LocateStatus == LocateStatus.OrderFilled)
                OnLocateOrderFilled?.Invoke(this, locateOrder.Symbol);
        }

        /// <summary>
        /// The caller's user and account fields are overwritten with the current ones before
        /// sending.
        /// </summary>
        public void SendLocateQuoteRequest(LocateQuoteRequest request)
        {
            request.UserName = _accountService.CurrentUser.UserName;
            request.AccountName = _accountService.CurrentAccount.AccountName;
            _sessionManager.Session.GetEquityExecutionDataClient().SendLocateQuoteRequest(request);
        }

        /// <summary>
        /// Always sends an immediate, day order at the model's offer price for its requested
        /// shares.
        /// </summary>
        public void SendLocateOrderRequest(LocateOrderModel order)
        {
            var client = _sessionManager.Session.GetEquityExecutionDataClient();
            var locateOrder = new LocateConfirmationRequest
            {
                ClientLocateId = order.ClientLocateId,
                Symbol = order.Symbol,
                TransactionNo = order.TransactionNo,
                OrderedShares = order.OrderRequestedShares,
                OrderType = global::DradaLix.Shared.LocateOrderType.Immediate,
                Price = order.OfferPrice,
                TimeInForce = global::DradaLix.Shared.LocateTimeInForce.Day,
                UserName = _accountService.CurrentUser.UserName,
                AccountName = _accountService.CurrentAccount.AccountName,
            };
            client.SendLocateOrderSingle(locateOrder);
        }

        public void RejectLocateOffer(string id)
        {

        }

        public void ProcessHArdToBorrowSymbols()
        {
            OnHardToBorrowSymbolsChanged?.Invoke();
        }

        private void ProcessPendingOrdersHistory(ISourceUpdater<LocateOrderModel, string> locateOrdersUpdater, EquityExecutionHistory executionHistory)
        {
            var pendingOrders = new List<LocateOrderModel>();
            foreach (var locateOrder in executionHistory.LocateOrders)
            {
                pendingOrders.Add(new LocateOrderModel(locateOrder));
                // The filled event fires here, before AddOrUpdate commits the batch, so a handler
                // reading Records may not yet see these orders.
                if (locateOrder.LocateStatus == LocateStatus.OrderFilled)
                    OnLocateOrderFilled?.Invoke(this, locateOrder.Symbol);
            }
            locateOrdersUpdater.AddOrUpdate(pendingOrders);
        }
    }
}
