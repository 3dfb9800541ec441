/*
 * Lets a caller block until the reply to one RPC call arrives as a result, an error or a timeout,
 * with the call identified by a byte sequence number. Each completion method takes a lock, moves
 * the state out of Waiting and signals the manual-reset event that Wait blocks on. Reset rearms
 * the same handle for a new call. A first reconnection error only parks the call as Disconnected,
 * so Wait keeps blocking while the channel reconnects.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.MtRpc
{
    public class ResultWaitHandle<T> : IResultWaitHandle<T>, IDisposable
    {
        private WaitHandleState _state;
        private T _result;
        private Exception _exception;
        private byte _callSequenceNumber;
        private bool _disposed;
        private readonly object _lock = new object();

        private readonly EventWaitHandle _waitHandle = new ManualResetEvent(false);

        public ResultWaitHandle(byte callSequenceNumber)
        {
            _callSequenceNumber = callSequenceNumber;
        }

        /// <summary>
        /// Each pass waits up to the full timeout, so a disconnect restarts the timing. WaitOne's
        /// result is ignored, so if nothing arrives in time the returned state is still Waiting.
        /// </summary>
        public WaitHandleState Wait(int millisecondsTimeout)
        {
            do
            {
                _waitHandle.WaitOne(millisecondsTimeout, false);
                // if we got disconnected, wait again to enable reconnect
                if (State == WaitHandleState.Disconnected)
                    _waitHandle.Reset();
            } while (State == WaitHandleState.Disconnected);
            lock (_lock)
            {
                return _state;
            }
        }

        public byte CallSequenceNumber
        {
            get { return _callSequenceNumber; }
        }

        public WaitHandleState State
        {
            get
            {
                lock (_lock)
                {
                    return _state;
                }
            }
        }

        public T Result
        {
            get
            {
                lock (_lock)
                {
                    // Returns default(T) unless the call finished, so a Failed or TimedOut call
                    // cannot be mistaken for one that returned a value.
                    return _state == WaitHandleState.Finished ? _result : default(T);
                }
            }
        }

        public Exception Exception
        {
            get
            {
                lock (_lock)
                {
                    return _state == WaitHandleState.Failed ? _exception : null;
                }
            }
        }

        public void Reset(byte callSequenceNumber)
        {
            lock (_lock)
            {
                _callSequenceNumber = callSequenceNumber;
                _state = WaitHandleState.Waiting;
                _result = default(T);
                _exception = null;
                // This runs under the same lock as SetResult, SetException and TimeOut, so any
                // completion either happens before this reset clears it or is checked against the
                // new sequence number.
                _waitHandle.Reset();
            }
        }

        public WaitHandleState SetResult(byte callSequenceNumber, T result)
        {
            lock (_lock)
            {
                // A reply whose sequence number differs is ignored and the current state is
                // returned, for example 7 while the handle waits for 8. A result is still accepted
                // while Disconnected, so a reconnected call can finish.
                if ((_state == WaitHandleState.Waiting || _state == WaitHandleState.Disconnected) 
                    && callSequenceNumber == _callSequenceNumber)
                {
                    _result = result;
                    _state = WaitHandleState.Finished;
                    _waitHandle.Set();
                }
                return _state;
            }
        }

        public WaitHandleState SetException(byte callSequenceNumber, Exception exception)
        {
            lock (_lock)
            {
                if ((_state == WaitHandleState.Waiting || _state == WaitHandleState.Disconnected)
                    && callSequenceNumber == _callSequenceNumber)
                {
                    // Example: a Waiting call that gets a ReconnectionException becomes
                    // Disconnected and wakes Wait, which resets the event and blocks again. A
                    // second ReconnectionException then makes it Failed with a
                    // SpectraCommunicationException.
                    if (exception is ReconnectionException)
                    {
                        if (_state == WaitHandleState.Waiting)
                            _state = WaitHandleState.Disconnected;
                        else
                        {
                            _exception = 
                                new SpectraCommunicationException(
                                    "The channel could not be re-connected");
                            _state = WaitHandleState.Failed;
                        }
                    }
                    else
                    {
                        _exception = exception;
                        _state = WaitHandleState.Failed;
                    }
                    _waitHandle.Set();
                }
                return _state;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "TimeOut")]
        public WaitHandleState TimeOut()
        {
            lock (_lock)
            {
                // Only a call still Waiting times out; a Disconnected, finished or failed call
                // keeps its state.
                if (_state == WaitHandleState.Waiting)
                {
                    _state = WaitHandleState.TimedOut;
                    _waitHandle.Set();
                }
                return _state;
            }
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The event is closed only on explicit disposal; when the finalizer runs, the
                // event is left to its own finalization.
                if (disposing)
                {
                    _waitHandle.Close();
                }
                _disposed = true;
            }
        }

        ~ResultWaitHandle()
        {
            Dispose(false);
        }
    }
}
