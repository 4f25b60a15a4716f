/*
 * Tracks historical-data subscribers by Id and routes requests out and responses back. A
 * subscriber is registered first; a request whose RequestId matches it records the request and
 * whether its date range is custom, then goes to the request service. ResendRequests replays each
 * subscriber's last request, moving rolling ranges up to the present first. Responses go to the
 * subscriber whose Id equals the response's RequestId, and derived classes implement the
 * TRequest/TResponse overloads.
 */
using System;
using System.Collections.Concurrent;
using DradaLix.Platform.Adapters.Historical;
using DradaLix.Platform.Common.Historical;
using DradaLix.Platform.Common.Interfaces;
using DradaLix.Platform.Shared.Interfaces;
using DradaLix.Platform.Shared.Models;

namespace DradaLix.Platform.Shared
{
    public abstract class HistoricalStockManagerBase<TRequest,TResponse> 
    {
        private readonly IHistoricalRequestsService<TRequest> _historicalRequestsService;
        /// <summary>
        /// Shared by sending, resending and response routing; ConcurrentDictionary lets subscribers
        /// be added or removed while these run.
        /// </summary>
        protected ConcurrentDictionary<long, HistoricalDataRequestInfo<TRequest,TResponse>> Subscribers { get; } = new ConcurrentDictionary<long, HistoricalDataRequestInfo<TRequest,TResponse>>();

        protected HistoricalStockManagerBase(IHistoricalRequestsService<TRequest> historicalRequestsService)
        {
            _historicalRequestsService = historicalRequestsService;
        }
        public void AddToSubscribers(IHistoricalDataSubscriber<TResponse> subscriber)
        {
            // Re-adding an existing Id replaces its entry with a fresh one, dropping any stored
            // LastRequest and custom-range flag.
            Subscribers.AddOrUpdate(subscriber.Id,
                (id) => new HistoricalDataRequestInfo<TRequest,TResponse>(subscriber),
                (id, oldRequestInfo) => new HistoricalDataRequestInfo<TRequest,TResponse>(subscriber));
        }

        public void RemoveFromSubscribers(IHistoricalDataSubscriber<TResponse> subscriber)
        {
            Subscribers.TryRemove(subscriber.Id, out _);
        }

        public abstract void SendHistoricalDataRequest(TRequest request, bool isDateRangeCustom);

        protected void SendHistoricalDataRequest(IHistoricalDataRequestAdapter<TRequest> requestAdapter, bool isDateRangeCustom)
        {
            // The adapter's RequestId must equal a registered subscriber's Id; otherwise this
            // throws before anything is sent.
            Subscribers.TryGetValue(requestAdapter.RequestId, out var requester);

            if (requester == null)
            {
                throw new ArgumentException(
                    $"Subscriber with Id=[{requestAdapter.RequestId}] not found. (${nameof(SendHistoricalDataRequest)})");
            }

            // Stored before sending so that ResendRequests can replay this request later.
            requester.IsDateRangeCustom = isDateRangeCustom;
            requester.LastRequest = requestAdapter.Target;
            _historicalRequestsService.SendRequest(requestAdapter.Target);
        }

        protected abstract void UpdateLastRequestDate(TRequest lastRequest);

        protected void UpdateLastRequestDate(IHistoricalDataRequestAdapter<TRequest> lastRequest)
        {
            // Shifts both ends by the whole days elapsed since the old end, keeping the range
            // length: an end 3 days 5 hours ago gives diff.Days 3, so both dates move 3 days
            // forward; TimeSpan.Days truncates, so under a day elapsed means no shift.
            var diff = DateTime.Now - lastRequest.EndDateTime;
            lastRequest.BeginDateTime = lastRequest.BeginDateTime.AddDays(diff.Days);
            lastRequest.EndDateTime = lastRequest.EndDateTime.AddDays(diff.Days);
        }

        public void ResendRequests()
        {
            foreach (var subscriber in Subscribers.Values)
            {
                // Custom ranges are resent unchanged; only rolling ranges with a stored request
                // are moved forward.
                if (!subscriber.IsDateRangeCustom)
                {
                    var lastRequest = subscriber.LastRequest;
                    if (lastRequest == null)
                    {
                        continue;
                    }

                    UpdateLastRequestDate(lastRequest);
                }

                SendHistoricalDataRequest(subscriber.LastRequest, subscriber.IsDateRangeCustom);
            }
        }

        public abstract void ProcessHistoricalDataResponse(TResponse response);

        protected void ProcessHistoricalDataResponse(IHistoricalDataResponseAdapter<TResponse> response)
        {
            Subscribers.TryGetValue(response.RequestId, out var requestInfo);

            if (requestInfo == null)
            {
                throw new ArgumentException(
                    $"Subscriber with Id=[{response.RequestId}] not found. (${nameof(ProcessHistoricalDataResponse)})");
            }
            // An unknown RequestId throws above rather than silently dropping the response.
            requestInfo.Owner.HistoricalDataResponse(response.Target);
        }
    }
}
