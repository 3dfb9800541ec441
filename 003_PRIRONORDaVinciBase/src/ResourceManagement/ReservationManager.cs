using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Base.ResourceManagement
{
    /// <summary>
    /// This helps with handling reservations of individual subjects protecting a resource. The usage scenario is to first registering available subjects with 
    /// <see cref="RegisterSubject"/>.
    /// Then subjects have to be reserved with one of <see cref="ReservationManager{TSubject}.TryReserve(TSubject, out Guid)"/> or 
    /// <see cref="ReservationManager{TSubject}.Reserve(TSubject, int, AsyncCallback{Guid})"/>. If the return is successful this has to be followed by a call to
    /// <see cref="Release"/> to free the acquired subject for other application areas to use.
    /// This class is thread safe.
    /// </summary>
    public class ReservationManager<TSubject> : IDisposable, IReservationManager<TSubject>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof (ReservationManager<TSubject>));

        private readonly Dictionary<TSubject, Guid> _reservedSubjects;
        /// <summary>
        /// This protects access to all member variables of this instance which are declared after this.
        /// </summary>
        private readonly object _lock = new object();

        private readonly Dictionary<TSubject, TSubject> _subjects;
        private readonly ITimerFactory _timerFactory;
        private bool _disposed = false;

        /// <summary>
        /// Stores all ongoing reservations, mapped from their associated <see cref="Guid"/> to the reserved subject.
        /// </summary>
        private readonly Dictionary<Guid, TSubject> _reservations = new Dictionary<Guid, TSubject>();
        /// <summary>
        /// Stores the requests to use this class waiting for a subject to become free for reservation.
        /// </summary>
        private readonly LinkedList<ReservationQueueItem<TSubject>> _reservationQueue = new LinkedList<ReservationQueueItem<TSubject>>();
        private readonly IWorker _callbackWorker;
        private readonly IEqualityComparer<TSubject> _subjectComparer;

        public ReservationManager(ITimerFactory timerFactory, IWorker callbackWorker)
            : this(timerFactory, callbackWorker, EqualityComparer<TSubject>.Default)
        { }
        public ReservationManager(ITimerFactory timerFactory, IWorker callbackWorker, IEqualityComparer<TSubject> subjectComparer)
        {
            _timerFactory = timerFactory.ThrowIfNull("timerFactory");
            _callbackWorker = callbackWorker.ThrowIfNull("callbackWorker");
            _subjectComparer = subjectComparer.ThrowIfNull("subjectComparer");
            // Both dictionaries use the given comparer, so lookups match the queue matching done
            // with _subjectComparer.
            _reservedSubjects = new Dictionary<TSubject, Guid>(subjectComparer);
            _subjects = new Dictionary<TSubject, TSubject>(subjectComparer);
        }

        /// <summary>
        /// Register a subject which is supposed to be reserved in the future.
        /// </summary>
        public void RegisterSubject(TSubject subject)
        {
            lock (_lock)
            {
                // Dictionary.Add throws ArgumentException when the subject is already registered.
                _subjects.Add(subject, subject);
            }
        }

        public IEnumerable<TSubject> GetSubjects(Predicate<TSubject> predicate)
        {
            lock (_lock)
            {
                // A list is returned so the caller enumerates a snapshot outside the lock.
                return _subjects.Where(subjectPair => predicate(subjectPair.Key)).Select(subjectPair => subjectPair.Key).ToList();
            }
        }

        public void UnregisterSubject(TSubject subject)
        {
            lock (_lock)
            {
                // Unregistering does not end an existing reservation. The holder keeps it until
                // Release.
                _subjects.Remove(subject);
            }
        }

        public void UnregisterSubjects(Predicate<TSubject> predicate)
        {
            lock (_lock)
            {
                // GetSubjects takes the same lock again, which is allowed because the lock is
                // reentrant. Its list is a copy, so removing entries does not disturb the
                // enumeration.
                var subjects = GetSubjects(predicate).ToList();
                foreach (var subject in subjects)
                {
                    if (predicate(subject))
                    {
                        _subjects.Remove(subject);
                    }
                }
            }
        }

        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("ReservationManager");
            }
        }

        /// <summary>
        /// This is called on the worker thread which allows for timeout detection.
        /// </summary>
        /// <param name="state">The reservation id of the queued request.</param>
        private void HandleTimeoutTimer(object state)
        {
            // The timer may fire on any thread, so the handling is re-posted to the callback
            // worker. Timeout callbacks then run on the same thread as the completion callbacks.
            if (!_callbackWorker.CheckAccess())
            {
                _callbackWorker.DoTask(() => HandleTimeoutTimer(state));
                return;
            }
            Guid reservationId = (Guid)state;
            ReservationQueueItem<TSubject> item;
            lock (_lock)
            {
                // The item is gone if it was already served, faulted or cleaned up by Dispose
                // before this ran late. A late timeout therefore does nothing.
                item = _reservationQueue.FirstOrDefault(item_ => item_.ReservationId == reservationId);
                if (item == null)
                {
                    return;
                }
                CleanupReservationQueueItem(item);
            }
            // The callback is raised after leaving the lock, so a callback that calls back into
            // this manager cannot deadlock with the worker.
            var e = new SpectraTimeoutException("timeout waiting for reservation of: " + item.Subject);
            AsyncResult<Guid>.NotifyFaulted(item.Callback, e);
        }

        /// <summary>
        /// Register to exclusively use <paramref name="subject"/>.
        /// </summary>
        /// <returns>true on success, false if the given <paramref name="subject"/> if already reserved.</returns>
        public bool TryReserve(TSubject subject, out Guid reservationId)
        {
            lock (_lock)
            {
                // TryReserve throws for an unregistered subject but returns false for one that is
                // merely reserved.
                CheckDisposed();
                if (!_subjects.ContainsKey(subject))
                {
                    throw new SpectraOperationFailedException("subject not available: " + subject);
                }
                if (_reservedSubjects.ContainsKey(subject))
                {
                    reservationId = Guid.Empty;
                    return false;
                }
                reservationId = Guid.NewGuid();
                Reserve(reservationId, subject);
                return true;
            }
        }

        public void Reserve(TSubject subject, int timeout, AsyncCallback<Guid> callback)
        {
            callback.ThrowIfNull("callback");
            lock (_lock)
            {
                CheckDisposed();
                // The id is created before the branch so a queued request keeps the id it will
                // later be granted under.
                Guid reservationId = Guid.NewGuid();
                if (_reservedSubjects.ContainsKey(subject))
                {
                    Logger.DebugFormat("Reserve queued: ID '{0}'", reservationId);
                    // The timeout fires once because the period is Timeout.Infinite. A reserved
                    // subject is queued before its registration is checked; if it is unregistered
                    // meanwhile, the waiter is faulted when the holder releases.
                    ITimer timer = _timerFactory.CreateTimer(HandleTimeoutTimer, reservationId, timeout, Timeout.Infinite);
                    _reservationQueue.AddLast(new ReservationQueueItem<TSubject>(reservationId, subject, timer, callback));
                    return;
                }
                if (!_subjects.ContainsKey(subject))
                {
                    var exception = new SpectraOperationFailedException("subject not available: " + subject);
                    // Failure for an unregistered subject is reported through the callback, not
                    // thrown. This differs from TryReserve.
                    _callbackWorker.DoTask(() => AsyncResult<Guid>.NotifyFaulted(callback, exception));
                    return;
                }
                Reserve(reservationId, subject);
                // Success is reported through the worker even when the reservation was made at
                // once, so the callback never runs inline while the lock is held.
                _callbackWorker.DoTask(() => AsyncResult<Guid>.NotifyCompleted(callback, reservationId));
            }
        }

        public void Release(Guid reservationId)
        {
            lock (_lock)
            {
                TSubject subject;
                // An id that was already released or never issued throws. Releasing twice is an
                // error.
                if (!_reservations.TryGetValue(reservationId, out subject))
                {
                    throw new InvalidOperationException("Unknown reservation: " + reservationId);
                }
                Logger.DebugFormat("Release: ID '{0}'", reservationId);
                // Both maps are cleared before the queue is processed, so the next waiter can be
                // added to them without a duplicate key.
                _reservations.Remove(reservationId);
                _reservedSubjects.Remove(subject);
                ProcessReservationQueue(subject);
            }
        }

        public TSubject GetReservationSubject(Guid reservationId)
        {
            lock (_lock)
            {
                TSubject subject;
                if (!_reservations.TryGetValue(reservationId, out subject))
                {
                    throw new InvalidOperationException("Unknown reservation: " + reservationId);
                }
                return subject;
            }
        }

        /// <summary>
        /// This doesn't lock, so it has to be called with the lock held.
        /// </summary>
        private void Reserve(Guid reservationId, TSubject subject)
        {
            Logger.DebugFormat("Reserve: ID '{0}'", reservationId);
            _reservations.Add(reservationId, subject);
            _reservedSubjects.Add(subject, reservationId);
        }

        /// <summary>
        /// This doesn't lock, so it has to be called with the lock held.
        /// </summary>
        private void ProcessReservationQueue(TSubject subject)
        {
            // The holder has released a subject that was unregistered while reserved. Every waiter
            // for it is faulted, so the lookup below finds none and returns.
            if (!_subjects.ContainsKey(subject))
            {
                var exception = new SpectraOperationFailedException("subject not available: " + subject);
                var itemsToNotify = _reservationQueue.Where(item => _subjectComparer.Equals(item.Subject, subject)).ToList();
                foreach (var item in itemsToNotify)
                {
                    CleanupReservationQueueItem(item);
                    var queueItemToNotify = item;
                    _callbackWorker.DoTask(() => AsyncResult<Guid>.NotifyFaulted(queueItemToNotify.Callback, exception));
                }
            }
            // Waiters are taken in queue order, so the oldest request for this subject is served
            // first. Requests for other subjects are skipped.
            var nextQueueItem = _reservationQueue.FirstOrDefault(item => _subjectComparer.Equals(item.Subject, subject));
            if (nextQueueItem == null)
            {
                return;
            }
            // The timer is disposed and the item removed before the reservation is made. A timeout
            // racing with this then finds no item.
            CleanupReservationQueueItem(nextQueueItem);
            Reserve(nextQueueItem.ReservationId, nextQueueItem.Subject);
            _callbackWorker.DoTask(() => AsyncResult<Guid>.NotifyCompleted(nextQueueItem.Callback, nextQueueItem.ReservationId));
        }

        private void CleanupReservationQueueItem(ReservationQueueItem<TSubject> item)
        {
            // Disposing the timer keeps a pending timeout from faulting a request that has already
            // been served or dropped.
            item.TimeoutTimer.Dispose();
            _reservationQueue.Remove(item);
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (_lock)
            {
                if (disposing && !_disposed)
                {
                    _disposed = true;
                    // The queue is iterated over a copy because cleanup removes items from it.
                    // Queued requests are dropped and their timers disposed; current reservations
                    // are left as they are.
                    foreach (var item in _reservationQueue.ToList())
                    {
                        CleanupReservationQueueItem(item);
                    }
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
