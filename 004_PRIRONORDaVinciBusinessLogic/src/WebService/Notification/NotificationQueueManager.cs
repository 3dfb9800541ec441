/*
 * Keeps one notification queue per session ID, each built by the factory passed to the
 * constructor. CreateNotificationQueue must run for a session before GetNotificationConsumer or
 * GetNotificationProducer; otherwise those throw InvalidOperationException. Both getters return
 * the same queue instance, through its consumer or producer interface. RemoveNotificationQueue
 * disposes a session's queue and forgets it, and Dispose disposes every remaining queue. A single
 * lock guards all dictionary access.
 */
using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Notification
{
    internal class NotificationQueueManager : INotificationQueueManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NotificationQueueManager));

        #region Fields

        /// <summary>
        /// Invoked once for each successful CreateNotificationQueue call.
        /// </summary>
        private readonly Func<INotificationQueue> _createNotificationQueue;
        /// <summary>
        /// Keyed by session ID, so a null ID makes the dictionary calls throw
        /// ArgumentNullException.
        /// </summary>
        private readonly IDictionary<string, INotificationQueue> _notificationQueues = new Dictionary<string, INotificationQueue>();
        private readonly object _lock = new object();

        private volatile bool _disposed;

        #endregion

        #region Constructor

        public NotificationQueueManager(Func<INotificationQueue> createNotificationQueue)
        {
            ParameterHelper.ThrowIfNull(createNotificationQueue, "createNotificationQueue");

            _createNotificationQueue = createNotificationQueue;
        }

        #endregion

        #region INotificationQueueManager Members

        public void CreateNotificationQueue(string sessionId)
        {
            lock (_lock)
            {
                // A duplicate ID is rejected instead of replacing the entry, so the queue already
                // handed out for that session stays the registered one.
                if (_notificationQueues.ContainsKey(sessionId))
                {
                    string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Notification queue for session ID {0} already exists.", sessionId);
                    throw new InvalidOperationException(message);
                }

                // The factory runs inside the lock, so concurrent creations are serialized.
                var queue = _createNotificationQueue();
                _notificationQueues.Add(sessionId, queue);
            }
        }

        public INotificationConsumer GetNotificationConsumer(string sessionId)
        {
            var queue = GetNotificationQueue(sessionId);
            return queue;
        }

        public INotificationProducer GetNotificationProducer(string sessionId)
        {
            var queue = GetNotificationQueue(sessionId);
            return queue;
        }

        private INotificationQueue GetNotificationQueue(string sessionId)
        {
            INotificationQueue queue;
            bool exists;

            lock (_lock)
            {
                // Only the lookup is locked, so another thread can remove and dispose the returned
                // queue while the caller still holds it.
                exists = _notificationQueues.TryGetValue(sessionId, out queue);
            }

            if (!exists)
            {
                string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "No notification queue available for session ID {0}.", sessionId);
                throw new InvalidOperationException(message);
            }

            return queue;
        }

        #endregion

        #region Helper Methods

        #region Public

        public void RemoveNotificationQueue(string sessionId)
        {
            lock (_lock)
            {
                INotificationQueue queue;
                var exists = _notificationQueues.TryGetValue(sessionId, out queue);
                // Removing an unknown or already removed ID only logs at debug level and throws
                // nothing.
                if (exists)
                {
                    queue.Dispose();
                    _notificationQueues.Remove(sessionId);
                }
                else
                {
                    Logger.DebugFormat("No notification queue available for session ID {0}.", sessionId);
                }
            }
        }

        #endregion Public

        #endregion Helper Methods

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The flag is set before the lock is taken, and the disposed queues remain in
                    // the dictionary.
                    _disposed = true;
                    lock (_lock)
                    {
                        // Each queue's Dispose runs while the lock is held, so no queue can be
                        // created or removed during the sweep.
                        _notificationQueues.DoForEach(kvp => kvp.Value.Dispose());
                    }
                }
            }
        }

        #endregion
    }
}
