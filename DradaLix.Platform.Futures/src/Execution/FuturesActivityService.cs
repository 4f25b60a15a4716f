/*
 * Keeps a newest-first activity log of futures execution events. The constructor fills the
 * inherited TypesResolver with one entry per event type. Each entry casts the general
 * FuturesExecutionData to its concrete type and calls the matching Process method. Each Process
 * method turns its event into a record with ToFuturesActivityRecordModel and inserts it into the
 * inherited records collection. History loading is reachable only through IFuturesActivityService
 * and hands the list to the base class.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DynamicData;
using DradaLix.Platform.Base.Execution;
using DradaLix.Platform.Futures.Extensions;
using DradaLix.Framework.Messages;

namespace DradaLix.Platform.Futures.Execution
{
    /// <summary>
    /// One shared instance is exported through MEF, so every importer sees the same activity log.
    /// </summary>
    [Export(typeof(FuturesActivityService))]
    [Export(typeof(IFuturesActivityService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class FuturesActivityService : ActivityService<FuturesExecutionData>, IFuturesActivityService
    {
        /// <summary>
        /// MEF builds the shared instance through this parameterless constructor. The base
        /// constructor runs first, so any TypesResolver value it set is replaced here.
        /// Collection-initializer entries go through Dictionary.Add, so a second entry with an
        /// existing type key would throw ArgumentException while the service is being constructed.
        /// </summary>
        [ImportingConstructor]
        public FuturesActivityService()
        {
            // Events are routed by their exact runtime type. A subclass of one of these types, or
            // any type not listed, has no entry here. Each lambda casts to the key's type, so the
            // key and the cast must be kept in step.
            TypesResolver = new Dictionary<System.Type, System.Action<FuturesExecutionData>>
            {
                {
                    typeof(NewFuturesOrder), executionData =>
                    {
                        ProcessNewOrder((NewFuturesOrder)executionData);
                    }
                },
                {
                    typeof(CancelFuturesOrder), executionData =>
                    {
                        // CancelFuturesOrder and FuturesCanceled are separate keys with separate
                        // handlers: ProcessNewCancelOrder here and ProcessCancelled below. Each
                        // therefore adds its own entry to the log.
                        ProcessNewCancelOrder((CancelFuturesOrder)executionData);
                    }
                },
                {
                    typeof(FuturesOrderError), executionData =>
                    {
                        ProcessOrderError((FuturesOrderError)executionData);
                    }
                },
                {
                    typeof(FuturesSending), executionData =>
                    {
                        ProcessSending((FuturesSending)executionData);
                    }
                },
                {
                    typeof(FuturesPending), executionData =>
                    {
                        ProcessPending((FuturesPending)executionData);
                    }
                },
                {
                    typeof(FuturesTrade), executionData =>
                    {
                        ProcessTrade((FuturesTrade)executionData);
                    }
                },
                {
                    typeof(FuturesReject), executionData =>
                    {
                        ProcessReject((FuturesReject)executionData);
                    }
                },
                {
                    typeof(FuturesCancelling), executionData =>
                    {
                        ProcessCancelling((FuturesCancelling)executionData);
                    }
                },
                {
                    typeof(FuturesCancelReject), executionData =>
                    {
                        ProcessRejectCancel((FuturesCancelReject)executionData);
                    }
                },
                {
                    typeof(FuturesCanceled), executionData =>
                    {
                        ProcessCancelled((FuturesCanceled)executionData);
                    }
                },
                {
                    typeof(FuturesAlert), executionData =>
                    {
                        // Alerts and positions share the log with order events. They are
                        // interleaved with order activity in the order their handlers run, with
                        // the newest at index 0.
                        ProcessAlert((FuturesAlert)executionData);
                    }
                },
                {
                    typeof(FuturesPosition), executionData =>
                    {
                        ProcessPosition((FuturesPosition)executionData);
                    }
                }
            };
        }

        /// <summary>
        /// Every handler inserts at index 0, which keeps the log newest first. The list therefore
        /// grows without any limit in this class.
        /// </summary>
        public void ProcessAlert(FuturesAlert alert)
        {
            records.Insert(0, alert.ToFuturesActivityRecordModel());
        }

        /// <summary>
        /// The handlers are public, so a caller holding a concrete event can call them directly
        /// without going through TypesResolver. The record inserted is the same either way.
        /// </summary>
        public void ProcessNewOrder(NewFuturesOrder newOrder)
        {
            records.Insert(0, newOrder.ToFuturesActivityRecordModel());
        }

        public void ProcessNewCancelOrder(CancelFuturesOrder newOrderCancel)
        {
            records.Insert(0, newOrderCancel.ToFuturesActivityRecordModel());
        }

        public void ProcessOrderError(FuturesOrderError orderError)
        {
            records.Insert(0, orderError.ToFuturesActivityRecordModel());
        }

        public void ProcessSending(FuturesSending sending)
        {
            records.Insert(0, sending.ToFuturesActivityRecordModel());
        }

        public void ProcessReject(FuturesReject reject)
        {
            records.Insert(0, reject.ToFuturesActivityRecordModel());
        }

        public void ProcessPending(FuturesPending pending)
        {
            records.Insert(0, pending.ToFuturesActivityRecordModel());
        }

        public void ProcessCancelling(FuturesCancelling cancelling)
        {
            records.Insert(0, cancelling.ToFuturesActivityRecordModel());
        }

        /// <summary>
        /// FuturesCancelReject is routed here, while FuturesReject goes to ProcessReject. A
        /// rejected cancel and a rejected order are therefore different keys.
        /// </summary>
        public void ProcessRejectCancel(FuturesCancelReject rejectCancel)
        {
            records.Insert(0, rejectCancel.ToFuturesActivityRecordModel());
        }

        public void ProcessCancelled(FuturesCanceled cancelled)
        {
            records.Insert(0, cancelled.ToFuturesActivityRecordModel());
        }

        public void ProcessTrade(FuturesTrade trade)
        {
            records.Insert(0, trade.ToFuturesActivityRecordModel());
        }

        public void ProcessPosition(FuturesPosition position)
        {
            records.Insert(0, position.ToFuturesActivityRecordModel());
        }

        /// <summary>
        /// Explicit interface implementations that pass the history straight to the base class.
        /// Callers reach them only through IFuturesActivityService.
        /// </summary>
        void IFuturesActivityService.ProcessHistory(List<FuturesExecutionData> executionHistory)
        {
            // The list is passed on as is, with no filtering or conversion at this level. What
            // ends up in records depends entirely on the base implementation.
            base.ProcessHistory(executionHistory);
        }

        void IFuturesActivityService.ProcessNewLinkedAccountsHistory(List<FuturesExecutionData> executionHistory)
        {
            // This is the same pass-through as ProcessHistory, here for the history of newly
            // linked accounts.
            base.ProcessNewLinkedAccountsHistory(executionHistory);
        }
    }
}
