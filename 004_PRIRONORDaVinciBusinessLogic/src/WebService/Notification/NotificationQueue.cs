/*
 * Buffers asynchronous notifications between producer threads and one waiting consumer, holding at
 * most 50 of them. Enqueue appends under a lock, drops the oldest entries past the limit, records
 * that an overrun happened and signals an auto-reset event. DequeueAll waits on that event up to a
 * timeout, but only when nothing is queued. It then takes the whole queue at once and reports the
 * overrun and cancel flags, clearing both. RequestCancel sets the cancel flag and signals the
 * event, ending a pending wait early. After Dispose, Enqueue and RequestCancel return without
 * doing anything.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Log;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Notification
{
    internal class NotificationQueue : INotificationQueue
    {
        /// <summary>
        /// Bound enforced after each append: the 51st item pushes out the oldest one and marks an
        /// overrun.
        /// </summary>
        private const int MaxSize = 50;
        /// <summary>
        /// Wait used by DequeueAll when its timeout argument is null.
        /// </summary>
        private const int RequestTimeoutInMilliseconds = 6000;

        private static readonly IHighFrequencyLogger HighFrequencyLogger = LogHelper.CreateHighFrequencyLogger<NotificationQueue>();
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NotificationQueue));

        private readonly object _lock = new object();
        private readonly Queue<AsynchronousNotification> _queue = new Queue<AsynchronousNotification>();
        private readonly AutoResetEvent _waitHandle = new AutoResetEvent(false);

        /// <summary>
        /// Set when items were dropped; the next DequeueAll reports it once and clears it.
        /// </summary>
        private bool _isOverrun;
        /// <summary>
        /// Set by RequestCancel; DequeueAll clears it on entry, so only a cancel that arrives while
        /// it waits is reported.
        /// </summary>
        private bool _isCanceled;
        private volatile bool _disposed;

        public void Enqueue(AsynchronousNotification notification)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                HighFrequencyLogger.Log(notification.GetType(), "Enqueue.");

                _queue.Enqueue(notification);

                // remove old messages if there are too many
                if (_queue.Count > MaxSize)
                {
                    _isOverrun = true;
                    // Each call adds one item, so this normally removes exactly one; the loop
                    // still guarantees the bound.
                    do
                    {
                        HighFrequencyLogger.Log(notification.GetType(), "Dequeue because of overrun.");

                        _queue.Dequeue();
                    } while (_queue.Count > MaxSize);
                }

                // set to signaled state
                _waitHandle.Set();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public IList<AsynchronousNotification> DequeueAll(int? dequeueTimeoutInMilliSeconds, out bool isOverrun, out bool isCanceled)
        {
            bool wait;

            // The emptiness check and the Reset share the lock with Enqueue, so an item added
            // after this block still sets the event and ends the wait.
            lock (_lock)
            {
                _isCanceled = false;
                
                // see if anything is available
                wait = _queue.Count == 0;
                
                // reset so the wait works again
                _waitHandle.Reset();
            }

            HighFrequencyLogger.Log<AsynchronousNotification>("DequeueAll.");

            // wait for something to happen, but only if there are no messages already
            if (wait)
            {
                int timeout = dequeueTimeoutInMilliSeconds ?? RequestTimeoutInMilliseconds;
                try
                {
                    // The result is ignored: after a signal or a timeout the queue is drained
                    // below, and that may give an empty list.
                    _waitHandle.WaitOne(timeout, false);
                }
                // With the move to .NET 4.0 Microsoft made WaitHandle.WaitOne() [again] throw an exception when a Close() occurs at the same time. So we do not have to assume that it will return anything.
                catch(ObjectDisposedException ode)
                {
                    Logger.Debug("Possible (expected) exception in web service notification queue.", ode);
                }
            }

            // now return the list
            lock (_lock)
            {
                // Flags are read and cleared in the same lock as the drain, so each overrun or
                // cancel is reported with exactly one batch.
                isOverrun = _isOverrun;
                _isOverrun = false;
                isCanceled = _isCanceled;
                _isCanceled = false;
                // The contents are copied before Clear, so the returned list is independent of the
                // queue.
                var result = _queue.ToList();
                _queue.Clear();
                return result;
            }
        }

        public void RequestCancel()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _isCanceled = true;
                _waitHandle.Set();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_waitHandle")]
        private void Dispose(bool disposing)
        {
            lock (_lock)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        // The flag is set under the lock that Enqueue and RequestCancel take, so
                        // neither calls Set on the handle once it is disposed.
                        _disposed = true;
                        DisposeHelper.Dispose(_waitHandle);
                    }
                }
            }
        }
    }
}
