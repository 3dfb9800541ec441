/*
 * Event data carrying a single exception, set once at construction.
 */
using System;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    public class UnhandledExceptionEventArgs : EventArgs
    {
        public UnhandledExceptionEventArgs(Exception exception)
        {   
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
