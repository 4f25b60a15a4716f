using System;
using System.Threading;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// Keeps the platform to one running instance per user session.
    /// </summary>
    public static class InstanceManager
    {
        #region Const

        private const string InstanceMutexName = @"Local\DynamicTradingPlatform";

        #endregion

        #region Fields

        private static Mutex _instanceMutex;

        #endregion

        #region Methods

        /// <summary>
        /// Claims the instance for this process. When another instance already holds it, this
        /// process exits at once, before it opens any window. The start arguments change nothing.
        /// </summary>
        public static void CheckInstance(string[] args)
        {
            if (_instanceMutex != null)
            {
                return;
            }

            var mutex = new Mutex(true, InstanceMutexName, out var createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                Environment.Exit(0);
            }

            // Kept in a static field so the mutex lives as long as the process.
            _instanceMutex = mutex;
        }

        #endregion
    }
}
