namespace PRIRONOR.DaVinci.Base
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// This class can be used to let asynchronous tasks run without the need to create a new thread.
    /// </summary>
    public static class ThreadPoolDispatcher
    {
        /// <summary>
        /// Event to register handlers for unhandled exceptions occurring during task execution on the thread pool.
        /// </summary>
        public static event EventHandler<ThreadPoolUnhandledExceptionEventArgs> TaskUnhandledException;

        /// <summary>
        /// Queues a method for execution. The method executes when a thread pool thread becomes available.
        /// </summary>
        /// <param name="action">An action to execute.</param>
        /// <returns>true if the method is successfully queued; false if the method could not be queued.</returns>
        public static bool QueueUserWorkItem(Action action)
        {
            // Checked here on the calling thread, so a null action fails at once instead of later
            // on a pool thread.
            ParameterHelper.ThrowIfNull(action, "action");

            return ThreadPool.QueueUserWorkItem(
                state =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception exception)
                    {
                        // With no subscriber the exception is rethrown on the pool thread, which
                        // in .NET Framework 4.5 ends the process.
                        if (TaskUnhandledException == null)
                        {
                            throw;
                        }

                        var eventArgs = new ThreadPoolUnhandledExceptionEventArgs(exception);

                        // Handlers run on the pool thread that failed; the sender is the
                        // dispatcher type because the class is static.
                        TaskUnhandledException(typeof(ThreadPoolDispatcher), eventArgs);

                        // The exception is swallowed only when some handler sets Handled;
                        // otherwise it is rethrown with its original stack trace.
                        if (!eventArgs.Handled)
                        {
                            throw;
                        }
                    }
                });
        }
    }
}
