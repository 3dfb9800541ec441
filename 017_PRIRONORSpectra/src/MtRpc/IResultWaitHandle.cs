using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// This interface describes a wait handle that delivers the result of a call
    /// </summary>
    public interface IResultWaitHandle<T>
    {
        #region Properties

        /// <summary>Current state of the wait handle</summary>
        WaitHandleState State { get; }

        /// <summary>Result provided for the call</summary>
        T Result { get; }

        /// <summary>Exception provided for the call</summary>
        Exception Exception { get; }

        #endregion Properties

        #region Methods

        /// <summary>Waits for the result of the call</summary>
        WaitHandleState Wait(int millisecondsTimeout);

        /// <summary>Provides an exception for the call with the given sequence number</summary>
        WaitHandleState SetException(byte callSequenceNumber, Exception exception);

        /// <summary>Marks the wait handle as timed out</summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "TimeOut")]
        WaitHandleState TimeOut();

        /// <summary>Resets the wait handle for the call with the given sequence number</summary>
        void Reset(byte callSequenceNumber);

        /// <summary>Provides the result for the call with the given sequence number</summary>
        WaitHandleState SetResult(byte callSequenceNumber, T result);

        #endregion Methods
    }
}
