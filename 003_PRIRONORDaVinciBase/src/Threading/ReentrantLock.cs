namespace PRIRONOR.DaVinci.Base.Threading
{
    using System;
    using System.Globalization;
    using System.Threading;
    using PRIRONOR.DaVinci.Base.Performance;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// A re-entrant lock.
    /// </summary>
    public class ReentrantLock
    {
        private static readonly log4net.ILog LockDelayLogger = PerformanceLogs.LockDelay;
        private static readonly log4net.ILog LockDurationLogger = PerformanceLogs.LockDuration;
        
        private const int WarnLockDelayThreshold = 10;
        private const int WarnLockDurationThreshold = 50;
        
        private int acquiredTickCount;
        private int acquiredCount;
        private string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReentrantLock"/> class.
        /// </summary>
        /// <param name="name">A name for this lock.</param>
        public ReentrantLock(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Acquires the lock.
        /// </summary>
        /// <returns>True if the lock was acquired, false otherwise.</returns>
        public bool TryAcquire()
        {
            // Monitor.TryEnter returns at once. Because the monitor is this instance, any outside
            // lock on the same object contends with it.
            return Monitor.TryEnter(this);
        }

        /// <summary>
        /// Acquires the lock.
        /// </summary>
        public void Acquire()
        {
            // Timing is done only when the delay logger has Warn enabled, so the tick reads cost
            // nothing otherwise.
            if (!LockDelayLogger.IsWarnEnabled)
            {
                Monitor.Enter(this);
            }
            else
            {
                int startTickCount = Environment.TickCount;
                Monitor.Enter(this);
                int durationTime = TickCount.CalculateDuration(startTickCount, Environment.TickCount);
                // Waits of 10 ms or more are logged; a 12 ms wait is reported, a 9 ms wait is not.
                if (durationTime >= WarnLockDelayThreshold)
                {
                    // At Debug level the stack trace is added; at Warn only the short line is
                    // written.
                    if (LockDelayLogger.IsDebugEnabled)
                    {
                        LockDelayLogger.DebugFormat(CultureInfo.InvariantCulture, "{0,5}ms delay on {1} lock: {2}, stack=\n{3}", durationTime, Thread.CurrentThread.Name, _name, StackTrace.Get());
                    }
                    else
                    {
                        LockDelayLogger.WarnFormat(CultureInfo.InvariantCulture, "{0,5}ms delay on {1} lock: {2}", durationTime, Thread.CurrentThread.Name, _name);
                    }
                }
                // The hold start is recorded only on the outermost acquisition, so nested re-entry
                // does not reset it.
                if (acquiredCount == 0)
                {
                    acquiredTickCount = Environment.TickCount;
                }

                ++acquiredCount;
            }
        }

        /// <summary>
        /// Releases the lock.
        /// </summary>
        public void Release()
        {
            if (acquiredCount > 0)
            {
                if (LockDurationLogger.IsWarnEnabled)
                {
                    --acquiredCount;
                    // Hold time is reported once, when the outermost Release brings the count to
                    // zero; a 60 ms hold is logged against the 50 ms threshold.
                    if (acquiredCount == 0)
                    {
                        int durationTime = TickCount.CalculateDuration(acquiredTickCount, Environment.TickCount);
                        if (durationTime >= WarnLockDurationThreshold)
                        {
                            if (LockDurationLogger.IsDebugEnabled)
                            {
                                LockDurationLogger.DebugFormat(CultureInfo.InvariantCulture, "{0,5}ms on {1} lock: {2}, stack:\n{3}", durationTime, Thread.CurrentThread.Name, _name, StackTrace.Get());
                            }
                            else
                            {
                                LockDurationLogger.WarnFormat(CultureInfo.InvariantCulture, "{0,5}ms on {1} lock: {2}", durationTime, Thread.CurrentThread.Name, _name);
                            }
                        }
                    }
                }
            }

            // Monitor.Exit throws SynchronizationLockException if the calling thread does not own
            // the lock, so each Acquire needs exactly one Release.
            Monitor.Exit(this);
        }

        /// <summary>
        /// Do an actions protected by a lock.
        /// </summary>
        /// <param name="action">The action to perform.</param>
        public void DoSafe(SafeAction action)
        {
            try
            {
                this.Acquire();
                action();
            }
            finally
            {
                // This runs even when the action throws, so an exception does not leave the lock
                // held.
                this.Release();
            }
        }

        /// <summary>
        /// Do a function protected by a lock.
        /// </summary>
        /// <typeparam name="T">The return type of the function.</typeparam>
        /// <param name="function">The function to call.</param>
        /// <returns>The function result.</returns>
        public T DoSafe<T>(SecureFunc<T> function)
        {
            try
            {
                this.Acquire();
                return function();
            }
            finally
            {
                this.Release();
            }
        }

        /// <summary>
        /// Do an action protected by a lock immediately then dispatch the task of getting a lock and performing the action if
        /// the lock could not be acquired rigt away.
        /// </summary>
        /// <param name="worker">Worker to dispatch the action on</param>
        /// <param name="action">Action ot perform</param>
        public void DoSafeImmediatelyOrDispatch(IWorker worker, SafeAction action)
        {
            bool acquired = false;
            try
            {
                // TryEnter does not wait, and it succeeds for a thread that already holds the
                // lock. This path skips Acquire and Release, so it logs no delay or hold time.
                acquired = Monitor.TryEnter(this);
                if (acquired)
                {
                    action();
                }
                else
                {
                    // When the lock is busy, the worker takes it with the blocking Acquire before
                    // running the action.
                    worker.DoTask(() =>
                        {
                            try
                            {
                                this.Acquire();
                                action();
                            }
                            finally
                            {
                                this.Release();
                            }
                        });

                }
            }
            finally
            {
                // Exit only what this thread entered; exiting an unowned monitor would throw.
                if (acquired)
                {
                    Monitor.Exit(this);
                }
            }
        }
    }
}
