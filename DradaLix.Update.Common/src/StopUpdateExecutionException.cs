/*
 * Ends an Updater run early after the failing step has already reported the failure.
 */
using System;

namespace DradaLix.Update.Common
{
    class StopUpdateExecutionException : Exception
    {
        public StopUpdateExecutionException() : base() {}
    }
}
