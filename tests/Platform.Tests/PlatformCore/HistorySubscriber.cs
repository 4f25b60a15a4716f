/*
 * Turns the callback answer to one historical data request into an awaitable task: the id travels
 * as the request id, and the first response delivered completes Response, which the caller awaits.
 */
using System.Threading.Tasks;

using DradaLix.Platform.Common.Interfaces;

namespace Platform.Tests.PlatformCore
{
    /// <summary>
    /// A chart's place: the owner of historical requests with its id.
    /// </summary>
    internal sealed class HistorySubscriber<TResponse> : IHistoricalDataSubscriber<TResponse>
    {
        public HistorySubscriber(long id)
        {
            this.Id = id;
        }

        public long Id { get; }

        /// <summary>
        /// RunContinuationsAsynchronously keeps the awaiting test code off the thread that delivers
        /// the response, so that thread is not held up by the test's continuation.
        /// </summary>
        public TaskCompletionSource<TResponse> Response { get; } = new TaskCompletionSource<TResponse>(TaskCreationOptions.RunContinuationsAsynchronously);

        public void HistoricalDataResponse(TResponse response)
        {
            // TrySetResult lets only the first response complete the task, and any later one is
            // ignored without throwing.
            this.Response.TrySetResult(response);
        }
    }
}
