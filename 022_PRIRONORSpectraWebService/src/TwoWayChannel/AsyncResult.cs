#region usings

using System;

#endregion

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    /// <summary>
    /// A default implementation of an async result that is returned after completion
    /// </summary>
    public class AsyncResult : AsyncResultBase
    {
        #region Public Members

        /// <summary>
        /// Initializes a new instance of the <see cref="TwoWayChannel.AsyncResult" /> class.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        public AsyncResult(AsyncCallback callback, object state)
            : base(callback, state)
        {
        }

        /// <summary>
        /// Ends the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        public static new void End(IAsyncResult result)
        {
            // Passes AsyncResult as the expected result type to the base End.
            End<AsyncResult>(result);
        }

        #endregion
    }

    /// <summary>
    /// A default implementation of an async result that is completed on creation
    /// </summary>
    public class CompletedAsyncResult : AsyncResultBase
    {
        #region Public Members

        /// <summary>
        /// Initializes a new instance of the <see cref="TwoWayChannel.CompletedAsyncResult" /> class.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        public CompletedAsyncResult(AsyncCallback callback, object state) : base(callback, state)
        {
            // The result is already complete when the constructor returns, with true passed as the
            // async flag, so callers never have to wait on it.
            Complete(true);
        }

        /// <summary>
        /// Ends the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        public static new void End(IAsyncResult result)
        {
            End<CompletedAsyncResult>(result);
        }

        #endregion
    }
}
