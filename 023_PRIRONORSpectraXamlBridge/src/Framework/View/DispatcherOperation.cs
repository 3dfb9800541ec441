/*
 * Wraps one delegate and its arguments queued on a Dispatcher, and tracks its status and result.
 * Invoke runs the delegate, marks it Completed and raises Completed even after an exception. Wait
 * blocks other threads until that happens or a timeout passes, using a private event helper
 * synchronized on the dispatcher's lock. An operation created during shutdown is abandoned: it
 * never runs, and Wait returns its current status immediately.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    using log4net;

    public sealed class DispatcherOperation
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DispatcherOperation));

        private readonly Dispatcher _dispatcher;
        private readonly Delegate _operation;
        private readonly bool _abandoned;
        private readonly object[] _args;

        private object _result;
        private DispatcherOperationStatus _status;

        internal DispatcherOperation(Dispatcher dispatcher, Delegate operation, bool abandoned, object[] args)
        {
            _dispatcher = dispatcher;
            _operation = operation;
            _args = args;
            _abandoned = abandoned;
        }

        public event EventHandler Completed;

        public object Result
        {
            get { return _result; }
        }

        public DispatcherOperationStatus Status
        {
            get { return _status; }
            internal set { _status = value; }
        }

        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
        }

        private object DispatcherLock
        {
            get { return _dispatcher.InstanceLock; }
        }

        public DispatcherOperationStatus Wait()
        {
            return this.Wait(-1);
        }

        /// <summary>
        /// A timeout of -1 waits without limit, 0 only reports the status, and anything below -1
        /// throws. Waiting from a thread where the dispatcher reports access throws
        /// InvalidOperationException.
        /// </summary>
        public DispatcherOperationStatus Wait(int millisecondsTimeout)
        {
            if (!_abandoned)
            {
                if (millisecondsTimeout < -1)
                {
                    throw new ArgumentException("millisecondsTimeout must not be less than 0", "millisecondsTimeout");
                }

                // For example, Wait(0) sets wait to false and returns Pending or Executing
                // unchanged, while Wait(500) blocks for at most 500 ms.
                bool wait = millisecondsTimeout > 0 || millisecondsTimeout == -1;
                if (_status == DispatcherOperationStatus.Pending ||
                    _status == DispatcherOperationStatus.Executing)
                {
                    if (wait)
                    {
                        if (_dispatcher.CheckAccess())
                        {
                            throw new InvalidOperationException("Thread may not wait on an operation already executing on the same thread");
                        }

                        var doEvent = new DispatcherOperationEvent(this, millisecondsTimeout);
                        doEvent.WaitOne();
                    }
                }
            }
            return _status;
        }

        /// <summary>
        /// asyncInvocation picks the error path: true hands exceptions from the delegate to
        /// Application.Current.ProcessException, and false rethrows them to the caller.
        /// TargetInvocationException is unwrapped, so the delegate's own exception is the one
        /// reported. Either way the finally block sets Completed and raises the event, and that
        /// releases waiters.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "By Design: must handle all exceptions")]
        internal void Invoke(bool asyncInvocation)
        {
            if (!_abandoned)
            {
                try
                {
                    this.Status = DispatcherOperationStatus.Executing;
                    _result = _operation.DynamicInvoke(_args);
                }
                catch (TargetInvocationException e)
                {
                    var exception = e.InnerException;
                    Logger.Info("Unhandled exception in invoked method", exception);
                    InternalProcessException(exception, asyncInvocation);
                }
                catch (Exception e)
                {
                    Logger.Info("Unexpected exception while invoking method", e);
                    InternalProcessException(e, asyncInvocation);
                }
                finally
                {
                    this.Status = DispatcherOperationStatus.Completed;
                    // Copying the handler first keeps the null check and the call on the same
                    // delegate, even if a waiter unsubscribes in between.
                    var handler = this.Completed;
                    if (handler != null)
                    {
                        handler.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        private static void InternalProcessException(Exception e, bool asyncInvocation)
        {
            if (asyncInvocation)
            {
                Application.Current.ProcessException(e, true);
            }
            else
            {
                // The rethrow leaves Invoke, but its finally block still runs first.
                throw e;
            }
        }

        /// <summary>
        /// Turns the Completed event into a wait that can block. The constructor subscribes and
        /// checks for completion inside the dispatcher lock, so an operation that finished before
        /// the subscription still sets the event, and WaitOne returns at once.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "For compatibility with Silverlight/WPF")]
        private class DispatcherOperationEvent
        {
            private readonly DispatcherOperation _operation;
            private readonly int _timeout;
            private ManualResetEvent _event;

            public DispatcherOperationEvent(DispatcherOperation operation, int timeout)
            {
                _operation = operation;
                _timeout = timeout;
                _event = new ManualResetEvent(false);
                lock (DispatcherLock)
                {
                    _operation.Completed += OnOperationCompleted;
                    if (_operation._status == DispatcherOperationStatus.Completed)
                    {
                        _event.Set();
                    }
                }
            }

            private object DispatcherLock
            {
                get { return _operation.DispatcherLock; }
            }

            /// <summary>
            /// The wait ends on the signal or on the timeout. In both cases it then unsubscribes,
            /// closes the event and clears the field under the lock, so a Completed raised
            /// afterwards finds null and leaves the closed event alone.
            /// </summary>
            public void WaitOne()
            {
                _event.WaitOne(_timeout, false);
                lock (DispatcherLock)
                {
                    _operation.Completed -= OnOperationCompleted;
                    _event.Close();
                    _event = null;
                }
            }

            private void OnOperationCompleted(object sender, EventArgs e)
            {
                lock (DispatcherLock)
                {
                    if (_event != null)
                    {
                        _event.Set();
                    }
                }
            }
        }
    }
}
