#region usings

using System;
using System.Threading;

#endregion

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// Base of the channel async results: completes once, then calls the callback and releases
    /// every waiter; End waits for the completion.
    /// </summary>
    public abstract class AsyncResultBase : IAsyncResult
    {
        private readonly AsyncCallback _callback;
        private readonly object _state;
        private readonly object _lock = new object();
        private ManualResetEvent _waitHandle;
        private bool _isCompleted;
        private bool _completedSynchronously;

        protected AsyncResultBase(AsyncCallback callback, object state)
        {
            _callback = callback;
            _state = state;
        }

        public object AsyncState
        {
            get { return _state; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                lock (_lock)
                {
                    if (_waitHandle == null)
                    {
                        _waitHandle = new ManualResetEvent(_isCompleted);
                    }
                    return _waitHandle;
                }
            }
        }

        public bool CompletedSynchronously
        {
            get { return _completedSynchronously; }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
        }

        /// <summary>
        /// Completes the result; <paramref name="async"/> is true when it completes on the thread
        /// that began the operation (reported as CompletedSynchronously). A second call does nothing.
        /// </summary>
        public void Complete(bool async)
        {
            lock (_lock)
            {
                if (_isCompleted)
                {
                    return;
                }
                _isCompleted = true;
                _completedSynchronously = async;
                if (_waitHandle != null)
                {
                    _waitHandle.Set();
                }
            }

            if (_callback != null)
            {
                _callback(this);
            }
        }

        /// <summary>
        /// Waits until the result of the given type is complete and returns it.
        /// </summary>
        protected static TAsyncResult End<TAsyncResult>(IAsyncResult result) where TAsyncResult : AsyncResultBase
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }

            var asyncResult = result as TAsyncResult;
            if (asyncResult == null)
            {
                throw new ArgumentException("Invalid async result.", "result");
            }

            if (!asyncResult.IsCompleted)
            {
                asyncResult.AsyncWaitHandle.WaitOne();
            }
            return asyncResult;
        }
    }
}
