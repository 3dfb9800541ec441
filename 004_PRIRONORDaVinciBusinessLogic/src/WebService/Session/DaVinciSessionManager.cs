/*
 * Keeps a lock-guarded table of web-service sessions keyed by generated ids, which are opened,
 * checked, kept alive and closed by callers. A timer that starts on Activate hands each tick to
 * the worker, which adds the check interval to every session's idle minutes. It raises
 * SessionTimedOut for each session past its limit but does not remove it from the table.
 * OpenSession and KeepAlive raise ActivityOccurred while still holding the lock, so those handlers
 * run inside it. The lock is reentrant, so GetSession can take it again inside the public methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    internal class DaVinciSessionManager : ISessionManager, IActivatableService, IDisposable, IActivityNotifier
    {
        private readonly object _lock;
        private readonly IWorker _worker;
        private readonly Factory<string, int, IDaVinciServiceSession> _createSession;
        private readonly Dictionary<string, IDaVinciServiceSession> _sessions;
        private readonly int _sessionTimeoutCheckIntervalInMinutes;

        private volatile bool _disposed;
        private ITimer _timer;

        public DaVinciSessionManager(IWorker worker, ITimerFactory timerFactory, Factory<string, int, IDaVinciServiceSession> createSession, int sessionTimeoutCheckIntervalInMinutes)
        {
            _worker = worker.ThrowIfNull("worker");
            timerFactory.ThrowIfNull("timerFactory");

            _createSession = createSession.ThrowIfNull("createSession");
            _sessionTimeoutCheckIntervalInMinutes = sessionTimeoutCheckIntervalInMinutes;

            _lock = new object();
            _sessions = new Dictionary<string, IDaVinciServiceSession>();
            // Both due time and period are Infinite, so the timer never fires until Activate
            // reprograms it.
            _timer = timerFactory.CreateTimer(OnTimerTickEvent, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Activate()
        {
            // A due time of 0 makes the first check run at once, and that check already counts one
            // interval. With 5 minutes the period is 5 × 60 × 1000 = 300000 ms; checked turns an
            // overflowing product into an OverflowException instead of a wrapped period.
            _timer.Change(0, checked(_sessionTimeoutCheckIntervalInMinutes * 60 * 1000));
        }

        public void Deactivate()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public string OpenSession()
        {
            lock (_lock)
            {
                // A 22-character id from a fresh GUID; the ContainsKey check below throws rather
                // than overwrite an existing session on a clash.
                var sessionId = CreateNewSessionId();

                if (_sessions.ContainsKey(sessionId))
                {
                    throw new InvalidOperationException("Cannot open session. Session id already exists.");
                }

                // The timeout passed here is read from the communication settings at open time, so
                // later changes to that setting do not affect open sessions.
                var session = _createSession(sessionId, SystemSettings.Communication.WebServiceSessionTimeout);
                if (session == null)
                {
                    throw new InvalidOperationException("Cannot open session. Session is not created by application.");
                }

                _sessions.Add(sessionId, session);
                RaiseActivityOccurredEvent();

                return sessionId;
            }
        }

        public bool IsSessionValid(string sessionId)
        {
            lock (_lock)
            {
                var session = GetSession(sessionId);
                return session != null;
            }
        }

        public string[] SessionIds
        {
            get
            {
                lock (_lock)
                {
                    return _sessions.Keys.ToArray();
                }
            }
        }

        public void KeepAlive(string sessionId)
        {
            lock (_lock)
            {
                var session = GetSession(sessionId);
                if (session != null)
                {
                    // Resetting the idle counter restarts the countdown, so a session already
                    // reported as timed out stops being reported until it idles past its limit
                    // again.
                    session.InactivityInMinutes = 0;
                    RaiseActivityOccurredEvent();
                }
            }
        }

        private void RaiseActivityOccurredEvent()
        {
            var handler = ActivityOccurred;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        public bool CloseSession(string sessionId)
        {
            lock (_lock)
            {
                var session = GetSession(sessionId);
                if (session != null)
                {
                    // No event is raised on close, unlike open and keep-alive.
                    _sessions.Remove(sessionId);
                    return true;
                }
                
                return false;
            }
        }

        private IDaVinciServiceSession GetSession(string sessionId)
        {
            lock (_lock)
            {
                IDaVinciServiceSession session;
                // TryGetValue leaves session null for an unknown id, which callers treat as an
                // invalid session.
                _sessions.TryGetValue(sessionId, out session);
                return session;
            }
        }

        public event EventHandler<SessionTimeoutEventArgs> SessionTimedOut;

        public event EventHandler ActivityOccurred;

        private static string CreateNewSessionId()
        {
            // The 16 GUID bytes encode to 24 Base64 characters ending in "=="; taking the first 22
            // drops that padding.
            return Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Substring(0, 22);
        }

        private void OnTimerTickEvent(object state)
        {
            // Runs the check on the worker rather than on the timer's thread.
            _worker.DoTask(CheckSessionsForTimeout);
        }

        private void CheckSessionsForTimeout()
        {
            IDaVinciServiceSession[] sessions;
            lock (_lock)
            {
                // A snapshot lets the loop run and raise events without holding the lock for the
                // whole pass.
                sessions = _sessions.Values.ToArray();
            }

            foreach (var session in sessions)
            {
                // A timeout of zero or less means the session never ages or times out.
                if (session.InactivityTimeoutInMinutes > 0)
                {
                    bool timedOut;
                    lock (_lock)
                    {
                        session.InactivityInMinutes = checked(session.InactivityInMinutes + _sessionTimeoutCheckIntervalInMinutes);
                        // The comparison is strict: with a 5-minute interval and a 20-minute
                        // timeout, the counts go 5, 10, 15, 20, and only the fifth tick, at 25,
                        // reports the session. It is reported again on every later tick until it
                        // is kept alive or closed.
                        timedOut = session.InactivityInMinutes > session.InactivityTimeoutInMinutes;
                    }

                    if (timedOut)
                    {
                        var handler = SessionTimedOut;
                        if (handler != null)
                        {
                            handler(this, new SessionTimeoutEventArgs(session.SessionId));
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls dispose the timer only once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }

            _disposed = true;
        }
    }
}
