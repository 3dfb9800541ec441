using System;
using System.Globalization;
using System.Threading;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// A class similar to the mscorlib WaitHandle class.
    /// </summary>
    public abstract class SystemWaitHandle : WaitHandle
    {
        /// <summary>
        /// Represents the value of a wait handle that has timed out.
        /// </summary>
        public const int WaitTimeout = 0x102;

        /// <summary>
        /// Blocks the current thread until the current instance receives a signal, using 
        /// a <see cref="System.Int32"/> value to measure the time interval.
        /// </summary>
        /// <returns>
        /// true if the current instance receives a signal. If the current instance
        /// is not signaled, this method blocks indefinitely until a signal is received.
        /// </returns>
        public override bool WaitOne()
        {
            // Passes -1 (Timeout.Infinite), which makes the wait unbounded, and exitContext false,
            // because true is rejected below.
            return this.WaitOne(-1, false);
        }

        /// <summary>
        /// Blocks the current thread until the current instance receives a signal, using 
        /// a <see cref="System.Int32"/> value to measure the time interval.
        /// </summary>
        /// <param name="millisecondsTimeout">
        /// The length of time, in milliseconds, to wait for a signal, or <value>-1</value> to 
        /// wait indefinitely. 
        /// </param>
        /// <param name="exitContext">
        /// <value>true</value> to exit the synchronization domain for the context before 
        /// waiting; otherwise <value>false</value>.
        /// </param>
        /// <returns>
        /// <value>true</value> if the current instance received a signal; otherwise 
        /// <value>false</value>
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// millisecondsTimeout is less than -1, exceeding the interval supported by a DWORD.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// exitContext is <value>true</value>.
        /// </exception>
        /// <remarks>
        /// The underlying native code does return a DWORD as WAIT_OBJECT_0 on signal or WAIT_TIMEOUT
        /// when it timed out because of the passed milliseconds timeout parameter.
        /// This is why the wait times are messsured in milliseconds and are therfore limited
        /// to the range of a single DWORD, as passed to the underlying API.
        /// </remarks>
        public override bool WaitOne(int millisecondsTimeout, bool exitContext)
        {
            // Timeout.Infinite is the only negative value accepted, so -2 and below are rejected
            // before any cast to uint.
            if (millisecondsTimeout < 0 && millisecondsTimeout != Timeout.Infinite)
            {
                throw new ArgumentOutOfRangeException("millisecondsTimeout");
            }

            // There is no synchronization-domain support here, so any true value is rejected
            // instead of being silently ignored.
            if (exitContext)
            {
                throw new ArgumentException(null, "exitContext");
            }

            uint timeout;

            if (millisecondsTimeout == Timeout.Infinite)
            {
                // uint.MaxValue is the native infinite wait value, and -1 maps to it.
                timeout = uint.MaxValue;
            }
            else
            {
                // By this point the value is non-negative, so the unchecked cast keeps it as is,
                // for example 5000 stays 5000.
                timeout = unchecked((uint)millisecondsTimeout);
            }

            // WAIT_OBJECT_0 as defined in WinBase.h
            const int WaitObject0 = 0x0;

            int result = NativeMethods.WaitForSingleObject(this.Handle, timeout);
            // Anything other than WAIT_OBJECT_0, including a timeout or a failed wait, comes back
            // as false and is not thrown.
            if (result == WaitObject0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Waits for any of the elements in the specified array to receive a signal.
        /// </summary>
        /// <param name="waitHandles">
        /// An array of type <see cref="SystemWaitHandle"/> containing the objects for which 
        /// the current instance will wait.
        /// </param>
        /// <returns>
        /// The array index of the object that satisfied the wait.
        /// </returns>
        public static int WaitAny(SystemWaitHandle[] waitHandles)
        {
            return WaitForMultipleObjects(waitHandles, Timeout.Infinite);
        }

        /// <summary>
        /// Waits for any of the elements in the specified array to receive a signal, using a 
        /// 32-bit signed integer to measure the time interval.
        /// </summary>
        /// <param name="waitHandles">
        /// An array of type <see cref="SystemWaitHandle"/> containing the objects for which 
        /// the current instance will wait.
        /// </param>
        /// <param name="millisecondsTimeout">
        /// The number of milliseconds to wait, or <see cref="F:System.Threading.Timeout.Infinite"/>
        /// (-1) to wait indefinitely. 
        /// </param>
        /// <returns>
        /// The array index of the object that satisfied the wait, 
        /// or <see cref="WaitTimeout"/> if no object satisfied the wait and a 
        /// time interval equivalent to <paramref name="millisecondsTimeout"/> has passed.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// waitHandles is a null reference.
        /// </exception> 
        /// <exception cref="ArgumentOutOfRangeException">
        /// waitHandles array is empty.
        /// -or-
        /// millisecondsTimeout is a negative number other than -1, 
        /// which represents an infinite time-out.
        /// </exception>
        public static int WaitAny(SystemWaitHandle[] waitHandles, int millisecondsTimeout)
        {
            return WaitForMultipleObjects(waitHandles, millisecondsTimeout);
        }

        /// <summary>
        /// Performs a blocking wait for the specified set of event handles.
        /// </summary>
        /// <param name="waitHandles">WaitHandles to wait for.</param>
        /// <param name="millisecondsTimeout">Timeout in milliseconds, -1 for waiting indefinitely.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the source array or one of its elements is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when the array is empty.
        /// Also thrown when <paramref name="millisecondsTimeout"/> is
        /// not -1 and less 0.
        /// </exception>
        /// <returns>
        /// The index of the element of the source array that triggered the wait 
        /// completion or WaitTimeout.
        /// </returns>
        private static int WaitForMultipleObjects(SystemWaitHandle[] waitHandles, int millisecondsTimeout)
        {
            // Every argument is checked before any native handle is read, so a bad array never
            // gets as far as the native call.
            if (waitHandles == null)
            {
                throw new ArgumentNullException("waitHandles");
            }

            if (waitHandles.Length == 0)
            {
                throw new ArgumentOutOfRangeException("waitHandles", "Array must not be empty");
            }

            for (int i = 0; i < waitHandles.Length; ++i)
            {
                // Each element is checked here because a null element would otherwise fail later,
                // when its Handle is read.
                if (waitHandles[i] == null)
                {
                    throw new ArgumentNullException(
                        "waitHandles",
                        string.Format(CultureInfo.InvariantCulture, "waitHandle {0} cannot be null", i)
                        );
                }
            }

            // Only -1 is allowed among the negative values, so this matches WaitOne's rule:
            // Timeout.Infinite passes through and anything below it is rejected.
            if (millisecondsTimeout < -1)
            {
                throw new ArgumentOutOfRangeException(
                    "millisecondsTimeout", "must be non-negative"
                    );
            }

            // collect native handles
            IntPtr[] handles = new IntPtr[waitHandles.Length];

            for (int i = 0; i < handles.Length; i++)
            {
                // The handles are copied in array order, so the index the native call returns
                // points to the same position in waitHandles.
                handles[i] = waitHandles[i].Handle;
            }

            // convert timeout from int to dword and handle InfiniteTimeout
            uint timeout;

            if (millisecondsTimeout == Timeout.Infinite)
            {
                timeout = uint.MaxValue;
            }
            else
            {
                timeout = unchecked((uint)millisecondsTimeout);
            }

            // perform wait
            int result = NativeMethods.WaitForMultipleObjects(
                handles.Length, handles, false, timeout
            );

            // handle error
            if (result == -1)
            {
                // A result of -1 means the native wait failed, so this throws the translated Win32
                // error.
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
            else if (result == SystemWaitHandle.WaitTimeout)
            {
                // WaitTimeout (0x102) is returned unchanged, so callers have to compare against it
                // rather than treat every result as an index.
                return result;
            }

            return result;
        }
    }
}
