/*
 * Keeps one event notifier per session ID. Each one is created through a factory from that
 * session's notification producer, returned on lookup, and disposed when it is removed or when the
 * manager is disposed. Every access to the dictionary happens under a single lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Event
{
    internal class EventNotifierManager : IEventNotifierManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CommandExecuterManager));

        private readonly IDictionary<string, IEventNotifier> _eventNotifiers = new Dictionary<string, IEventNotifier>();
        private readonly Factory<INotificationProducer, IEventNotifier> _eventNotifierFactory;
        private readonly object _lock = new object();
        private volatile bool _disposed;

        public EventNotifierManager(Factory<INotificationProducer, IEventNotifier> eventNotifierFactory)
        {
            _eventNotifierFactory = eventNotifierFactory.ThrowIfNull("eventNotifierFactory");
        }

        public void CreateEventNotifier(string sessionId, INotificationProducer notificationProducer)
        {
            sessionId.ThrowIfNull("sessionId");

            lock (_lock)
            {
                // A duplicate ID throws instead of replacing the entry, so an existing notifier is
                // never dropped without being disposed.
                if (_eventNotifiers.ContainsKey(sessionId))
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "Event notifier for session ID {0} already exists.", sessionId);
                    throw new InvalidOperationException(message);                            
                }

                // The factory runs inside the lock, so two concurrent creates for the same ID
                // cannot both pass the check above.
                IEventNotifier eventNotifier = _eventNotifierFactory(notificationProducer);
                _eventNotifiers.Add(sessionId, eventNotifier);
            }
        }

        public IEventNotifier GetEventNotifier(string sessionId)
        {
            sessionId.ThrowIfNull("sessionId");

            IEventNotifier eventNotifier;
            bool foundNotifier;
            lock (_lock)
            {
                foundNotifier = _eventNotifiers.TryGetValue(sessionId, out eventNotifier);
            }

            // An unknown ID throws InvalidOperationException rather than returning null.
            if (!foundNotifier)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "No event notifier available for session ID {0}.", sessionId);
                throw new InvalidOperationException(message);
            }

            return eventNotifier;
        }

        public void RemoveEventNotifier(string sessionId)
        {
            sessionId.ThrowIfNull("sessionId");

            IEventNotifier eventNotifier;
            lock (_lock)
            {
                // Removing an unknown ID only logs at debug level and returns, so repeated removal
                // is tolerated.
                if (!_eventNotifiers.TryGetValue(sessionId, out eventNotifier))
                {
                    Logger.DebugFormat("No event notifier available for session ID {0}." , sessionId);
                    return;
                }

                _eventNotifiers.Remove(sessionId);
                // Disposing detaches all of the notifier's event subscriptions.
                eventNotifier.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The flag is set before the notifiers are disposed, so a second Dispose call
                    // does nothing.
                    _disposed = true;

                    lock(_lock)
                    {
                        _eventNotifiers.DoForEach(notifier => notifier.Value.Dispose());
                    }
                }
            }
        }
    }
}
