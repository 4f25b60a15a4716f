/*
 * Tracks one locate order as it moves through its statuses. The constructor fixes the identity
 * fields, which have no setters, and sets the initial status. Update then records the new status
 * and copies only the values that belong to that status, keeping values from earlier steps. The
 * settable properties raise ReactiveUI change notifications.
 */
using System;
using DradaLix.Framework.Messages;
using DradaLix.Shared;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace DradaLix.Platform.Equity.Models.ExecutionData
{
    public class LocateOrderModel : ReactiveObject
    {
        public LocateOrderModel(LocateOrder locateOrder)
        {
            AccountName = locateOrder.AccountName;
            Symbol = locateOrder.Symbol;
            TransactionNo = locateOrder.TransactionNo.ToString();
            ClientLocateId = locateOrder.ClientLocateId;
            Time = locateOrder.Time;
            LocateStatus = locateOrder.LocateStatus;
        }

        public string AccountName { get; }
        public string Symbol { get; }
        public string TransactionNo { get; }
        public string ClientLocateId { get; }
        public DateTime Time { get; }

        [Reactive]
        public LocateStatus LocateStatus { get; set; }

        [Reactive]
        public DateTime TransactionTime { get; set; }

        [Reactive]
        public string RejectReason { get; set; }

        [Reactive]
        public int QuoteRequestedShares { get; set; }
        [Reactive]
        public int OfferShares { get; set; }
        [Reactive]
        public int OrderRequestedShares { get; set; }
        [Reactive]
        public int ExecutedShares { get; set; }

        [Reactive]
        public double OfferPrice { get; set; }
        [Reactive]
        public double Price { get; set; }
        [Reactive]
        public double ExecPrice { get; set; }

        public void Update(LocateOrder locateOrder)
        {
            // The status is assigned before the switch, so a status with no case below is already
            // stored when ArgumentOutOfRangeException is thrown.
            LocateStatus = locateOrder.LocateStatus;

            switch (locateOrder.LocateStatus)
            {
                case LocateStatus.QuoteReceived:
                    QuoteRequestedShares = locateOrder.QuoteRequestedShares;
                    break;

                case LocateStatus.OfferReceived:
                    OfferPrice = locateOrder.OfferPrice;
                    OfferShares = locateOrder.OfferShares;
                    break;

                case LocateStatus.OrderAccepted:
                    OrderRequestedShares = locateOrder.OrderRequestedShares;
                    Price = locateOrder.Price;
                    break;

                // Executed and filled updates overwrite the same three values, so after several
                // such messages the model holds the latest message's shares and price, not a
                // running total.
                case LocateStatus.OrderExecuted:
                case LocateStatus.OrderFilled:
                    TransactionTime = locateOrder.TransactionTime;
                    ExecutedShares = locateOrder.ExecutedShares;
                    ExecPrice = locateOrder.ExecPrice;
                    break;

                // Error-cancelled and rejected updates record only the reason; share and price
                // values from earlier statuses are kept.
                case LocateStatus.OrderErrorCancelled:
                case LocateStatus.OrderRejected:
                    RejectReason = locateOrder.RejectReason;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
