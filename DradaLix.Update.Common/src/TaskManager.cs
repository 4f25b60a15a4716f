/*
 * Runs a delegate on a new single-threaded-apartment thread and exposes its completion as a Task;
 * the updater needs this because WPF windows must be created on STA threads.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

namespace DradaLix.Update.Common
{
    public static class TaskManager
    {
        public static Task StartNewSTA(Action action)
        {
            var tcs = new TaskCompletionSource<object>();

            var thread = new Thread(() =>
            {
                try
                {
                    action();
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    // The exception is stored in the task instead of ending the thread; a caller
                    // using Wait gets it wrapped in an AggregateException.
                    tcs.SetException(e);
                }
            });

            thread.SetApartmentState(ApartmentState.STA);
            // A dedicated thread is needed because the apartment state must be set before the
            // thread starts.
            thread.Start();

            return tcs.Task;
        }

        public static Task<TResult> StartNewSTA<TResult>(Func<TResult> function)
        {
            var tcs = new TaskCompletionSource<TResult>();

            var thread = new Thread(() =>
            {
                try
                {
                    tcs.SetResult(function());
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            return tcs.Task;
        }
    }
}
