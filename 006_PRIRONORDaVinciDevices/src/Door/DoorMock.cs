/*
 * Simulates a motorised door whose position runs from 0 (closed) to 100 percent (fully open).
 * Move, Push and Pull set a target and a status, then queue HandleMoveTimer on a single background
 * worker thread. Each tick moves the door one percent and queues the next tick until a terminal
 * Open or Closed status is reached. Open and close resistance positions set by SetResistance make
 * a moving door reverse direction. Stop drains the queue to halt motion, and Dispose signals the
 * worker through a flag guarded by _syncLock and then waits for it.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Door
{
    public class DoorMock : IDisposable
    {
        /// <summary>
        /// Shared by all instances; used only for worker failures and shutdown warnings.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DoorMock));
        /// <summary>
        /// Guards _isDisposed and _isCancellationRequested, which are written by Dispose and read
        /// by the worker loop on another thread.
        /// </summary>
        private readonly object _syncLock = new object();
        private readonly Identifier _id;
        /// <summary>
        /// Work queue drained by the worker thread; a movement is a chain of HandleMoveTimer
        /// entries that each add the next one.
        /// </summary>
        private readonly BlockingCollection<Action> _threadMessageQueue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private byte _currentPosition;
        private byte _targetPosition;
        private byte _pushPullOpeningWidth;
        /// <summary>
        /// The default of 100 means no open obstruction, because the OpeningEntirely branch only
        /// applies below 100.
        /// </summary>
        private int _openResistanceAt = 100;
        /// <summary>
        /// The default of 0 means no close obstruction, because the Closing branch only applies
        /// above 0.
        /// </summary>
        private int _closeResistanceAt;
        private Status _currentStatus;
        private bool _isPushPullEnabled;
        private bool _isCancellationRequested;
        private bool _isDisposed;

        public DoorMock(Identifier identifier)
        {
            _id = identifier;
            CurrentStatus = Status.Closed;
            // The thread is a background thread, so a DoorMock that is never disposed does not
            // keep the process alive.
            _thread = new Thread(ThreadMethod) { IsBackground = true, Name = "Worker DoorMock {0}".FormatInvariant(identifier) };
            _thread.Start();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Identifier Id
        {
            get { return _id; }
        }

        public Status CurrentStatus
        {
            get
            {
                return _currentStatus;
            }

            // Raises PropertyChanged on whichever thread sets it: the caller's thread for Move,
            // Push, Pull and Stop, and the worker thread during ticks.
            private set
            {
                _currentStatus = value;
                OnPropertyChanged("CurrentStatus");
            }
        }

        public byte CurrentPosition
        {
            get
            {
                return _currentPosition;
            }

            private set
            {
                _currentPosition = value;
                OnPropertyChanged("CurrentPosition");
            }
        }

        public byte PushPullOpeningWidth
        {
            get
            {
                return _pushPullOpeningWidth;
            }

            set
            {
                _pushPullOpeningWidth = value;
                OnPropertyChanged("PushPullOpeningWidth");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the door is PushPull-enabled.
        /// When true, calls to Push() open the door up to the PushPullOpeningWidth,
        /// and then up to the end (100%). Calls to Pull() close the door first to
        /// the PushPullOpeningWidth, and then up to the end (0%).
        /// When set to false, Push() and Pull() always increases or decreases the
        /// door position in constant steps.
        /// </summary>
        public bool IsPushPullEnabled
        {
            get
            {
                return _isPushPullEnabled;
            }

            set
            {
                // For InnerLeft and InnerRight the value is silently ignored and stays false, so
                // Push and Pull on those doors fall into the branch that throws.
                if (Id != Identifier.InnerLeft && Id != Identifier.InnerRight)
                {
                    _isPushPullEnabled = value;
                }
            }
        }

        /// <summary>
        /// True when the current movement was started by Push or Pull, false after Move.
        /// </summary>
        public bool IsPushPull { get; private set; }

        /// <summary>
        /// Values are stored unvalidated. Each tick compares them with the 0–100 position; an open
        /// value of 100 or more, or a close value of 0 or less, disables that obstruction.
        /// </summary>
        public void SetResistance(int openResistancePosition, int closeResistancePosition)
        {
            _openResistanceAt = openResistancePosition;
            _closeResistanceAt = closeResistancePosition;
        }

        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public void Move(byte openingWidthInPercent)
        {
            // Only one tick chain is started here; the OpeningToApert tick moves toward the target
            // from either side, so an intermediate Move can also close the door partway.
            _targetPosition = openingWidthInPercent;

            if (openingWidthInPercent == 100)
            {
                CurrentStatus = Status.OpeningEntirely;

                // Caps the stored target at the open obstruction. For example, resistance 60 with
                // Move(100) stores 60, while the OpeningEntirely tick still reverses at 60 by
                // itself.
                if (_openResistanceAt < 100 && _targetPosition > _openResistanceAt)
                {
                    _targetPosition = (byte)_openResistanceAt;
                }
            }
            else if (openingWidthInPercent == 0)
            {
                CurrentStatus = Status.Closing;
            }
            else
            {
                CurrentStatus = Status.OpeningToApert;
            }

            IsPushPull = false;
            // Ticks run about every 20 ms, so a full 0 to 100 travel takes roughly 100 ticks, or
            // at least two seconds.
            _threadMessageQueue.Add(HandleMoveTimer);
        }

        public void Stop()
        {
            // Every queued action is removed, not only move ticks. This is what breaks the
            // self-renewing tick chain.
            Action old;

            // Remove any HandleMoveTimer callbacks in the queue
            while (_threadMessageQueue.TryTake(out old))
            {
                // Do nothing
            }

            // Setting CurrentStatus triggers the property changed event, causing the status of MtsDevice to also
            // be changed, so we need to clear all moving callbacks in the thread message queue before updating
            // CurrentStatus.

            if (CurrentStatus == Status.Closing)
            {
                CurrentStatus = Status.Closed;
            }

            // The position is left wherever the door stopped, so Closed or Open here does not
            // imply 0 or 100.
            if (CurrentStatus == Status.OpeningEntirely || CurrentStatus == Status.OpeningToApert)
            {
                CurrentStatus = Status.Open;
            }
        }

        // Short push. If the door is in PushPull Mode it will open until max PushPullWidth
        // if door is in an open state at the moment, it will open until max possible width.
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public void Push()
        {
            // Two-stage open: with width 40 and position 10, the first Push targets 40 as
            // OpeningToApert; a Push at 40 or beyond targets 100 as OpeningEntirely.
            if (IsPushPullEnabled)
            {
                if (CurrentPosition < PushPullOpeningWidth)
                {
                    _targetPosition = PushPullOpeningWidth;
                    CurrentStatus = Status.OpeningToApert;
                }
                else
                {
                    _targetPosition = 100;
                    CurrentStatus = Status.OpeningEntirely;
                }

                IsPushPull = true;
                _threadMessageQueue.Add(HandleMoveTimer);
            }
            else
            {
                // Without push/pull mode the step is synchronous and needs no worker: the position
                // jumps by 20 and is capped at 100 (for example, 90 becomes 100), and the status
                // is not changed.
                if (_id == Identifier.InnerLeft || _id == Identifier.InnerRight)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} does not support push/pull.", _id));
                }

                if (CurrentPosition < 100)
                {
                    CurrentPosition = (byte)Math.Min(100, CurrentPosition + 20);
                }
            }
        }

        // Short pull. If the door is in PushPull Mode it will close until min. PushPullWidth
        // if door is closed at the moment, it will close until min possible width.
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public void Pull()
        {
            // Mirror of Push: with width 40 and position 80, the tick moves down to 40 under the
            // OpeningToApert status; a Pull at 40 or below closes fully.
            if (IsPushPullEnabled)
            {
                if (CurrentPosition > PushPullOpeningWidth)
                {
                    _targetPosition = PushPullOpeningWidth;
                    CurrentStatus = Status.OpeningToApert;
                }
                else
                {
                    _targetPosition = 0;
                    CurrentStatus = Status.Closing;
                }

                IsPushPull = true;
                _threadMessageQueue.Add(HandleMoveTimer);
            }
            else
            {
                if (_id == Identifier.InnerLeft || _id == Identifier.InnerRight)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} does not support push/pull.", _id));
                }

                // The synchronous step is 20 down, floored at 0 (for example, 10 becomes 0).
                // Subtraction happens in int, so the byte cast never sees a negative value.
                if (CurrentPosition > 0)
                {
                    CurrentPosition = (byte)Math.Max(0, CurrentPosition - 20);
                }
            }
        }

        public override string ToString()
        {
            // Produces text such as "InnerLeft: Open, 100".
            return "{0}: {1}, {2}".FormatInvariant(_id, CurrentStatus, CurrentPosition);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The lock makes repeated Dispose calls return early and publishes the
                // cancellation flag to the worker.
                lock (_syncLock)
                {
                    if (_isDisposed)
                    {
                        return;
                    }

                    _isDisposed = true;
                    _isCancellationRequested = true;
                }

                // The worker checks the flag between items and sleeps at most 200 ms when idle, so
                // five seconds is normally ample.
                TimeSpan timeout = TimeSpan.FromSeconds(5.0);
                if (!_thread.Join((int)timeout.TotalMilliseconds))
                {
                    Logger.WarnFormat(
                        "Thread '{0}' did not terminate within {1}s.",
                        _thread.Name,
                        timeout.TotalSeconds);
                    try
                    {
                        // Aborting is a last resort; an abort exception surfacing here is logged
                        // instead of propagated.
                        _thread.Abort();
                    }
                    catch (ThreadAbortException ex)
                    {
                        Logger.WarnFormat(
                            "Thread '{0}' aborted. {1}",
                            _thread.Name,
                            ex.GetFullMessage());
                    }
                }

                // Disposed only after the worker has finished or been aborted, so the worker never
                // polls a disposed queue.
                _threadMessageQueue.Dispose();
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means an unsubscribe on another thread between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ThreadMethod()
        {
            try
            {
                while (true)
                {
                    Action action;

                    lock (_syncLock)
                    {
                        // Cancellation is only observed between actions, so a running tick always
                        // finishes first.
                        if (_isCancellationRequested)
                        {
                            break;
                        }
                    }

                    // A non-blocking take with a 200 ms idle sleep keeps the loop returning to the
                    // cancellation check; a blocking Take would wait indefinitely on an empty
                    // queue.
                    if (_threadMessageQueue.TryTake(out action))
                    {
                        // Property change handlers run inside this call on the worker thread; any
                        // exception they throw ends the loop, and later queued actions never run.
                        action();

                        // Simulate a sleep of ~20ms.
                        Thread.Sleep(20);
                    }
                    else
                    {
                        Thread.Sleep(200);
                    }
                }
            }
            catch (Exception e)
            {
                // After this the thread is gone, and later moves are queued but never executed.
                Logger.Error("ThreadMethod() failed. " + e.GetFullMessage());
            }
        }

        private void HandleMoveTimer()
        {
            // Open and Closed have no case, so a tick that finds either status does nothing and
            // adds no successor. A reversal tick only switches status; the next tick moves in the
            // new direction.
            switch (CurrentStatus)
            {
                case Status.OpeningToApert:
                    // The open obstruction counts only if it lies between the position and the
                    // target. Reaching it reverses the door into a full close.
                    if (_openResistanceAt < _targetPosition && CurrentPosition <= _openResistanceAt)
                    {
                        if (CurrentPosition == _openResistanceAt)
                        {
                            _targetPosition = 0;
                            CurrentStatus = Status.Closing;
                        }
                        else
                        {
                            CurrentPosition++;
                        }

                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else if (_closeResistanceAt > _targetPosition && CurrentPosition >= _closeResistanceAt)
                    {
                        if (CurrentPosition == _closeResistanceAt)
                        {
                            _targetPosition = 100;
                            CurrentStatus = Status.OpeningEntirely;
                        }
                        else
                        {
                            CurrentPosition--;
                        }

                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else if (CurrentPosition < _targetPosition)
                    {
                        CurrentPosition++;
                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else if (CurrentPosition > _targetPosition)
                    {
                        CurrentPosition--;
                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else
                    {
                        // Reached only when the position equals the target, which ends the tick
                        // chain.
                        CurrentStatus = Status.Open;
                    }

                    break;

                case Status.Closing:
                    // Any close obstruction above 0 turns the close into a full open when the door
                    // reaches it. Starting at or above such an obstruction, the door never reaches Closed here.
                    if (_closeResistanceAt > 0 && CurrentPosition >= _closeResistanceAt)
                    {
                        if (CurrentPosition == _closeResistanceAt)
                        {
                            _targetPosition = 100;
                            CurrentStatus = Status.OpeningEntirely;
                        }
                        else
                        {
                            CurrentPosition--;
                        }

                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else if (CurrentPosition > 0)
                    {
                        CurrentPosition--;
                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else
                    {
                        // Position 0 with no obstruction ends the chain as Closed.
                        CurrentStatus = Status.Closed;
                    }

                    break;

                case Status.OpeningEntirely:
                    // With an open obstruction below 100 at or above the current position, the door
                    // reverses to a full close at that position instead of reaching Open.
                    if (_openResistanceAt < 100 && CurrentPosition <= _openResistanceAt)
                    {
                        if (CurrentPosition == _openResistanceAt)
                        {
                            _targetPosition = 0;
                            CurrentStatus = Status.Closing;
                        }
                        else
                        {
                            CurrentPosition++;
                        }

                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else if (CurrentPosition < 100)
                    {
                        CurrentPosition++;
                        _threadMessageQueue.Add(HandleMoveTimer);
                    }
                    else
                    {
                        // Position 100 ends the chain as Open.
                        CurrentStatus = Status.Open;
                    }

                    break;
            }
        }
    }
}
