using System;
using System.Threading;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// A wait handle representing the underlying queue.
    /// </summary>
    public sealed class PointToPointMessageQueueWaitHandle : SystemWaitHandle
    {
        /// <summary>
        /// Initializes a new instance of the MessageQueueWaitHandle class.
        /// </summary>
        /// <param name="queueHandle">Pointer to the underlying native queue object.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the native handle is [IntPtr.Zero].
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when the native handle is [WaitHandle.InvalidHandle].
        /// </exception>
        internal PointToPointMessageQueueWaitHandle(IntPtr queueHandle)
        {
            // IntPtr.Zero and InvalidHandle are reported with different exception types so that
            // callers can tell them apart.
            if (queueHandle == IntPtr.Zero)
            {
                throw new ArgumentNullException("queueHandle");
            }
            else if (queueHandle == WaitHandle.InvalidHandle)
            {
                throw new ArgumentException(
                    "Invalid handle specified.", "queueHandle"
                );
            }

            // The queue owns the native handle and closes it; the wait handle only waits on it.
            this.SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(queueHandle, false);
        }

        /// <summary>
        /// Sets the native handle to the signaled state.
        /// </summary>
        public void Set()
        {
            // The zero check guards only against IntPtr.Zero; once Close has run, Handle holds
            // InvalidHandle, which is not zero.
            if (this.Handle != IntPtr.Zero)
            {
                NativeMethods.SetEvent(this.Handle);
            }
        }

        /// <summary>
        /// Frees all resources hold by the current instance and marks this 
        /// instance as closed.
        /// </summary>
        public override void Close()
        {
            // Only the managed handle value is replaced here; this method itself never closes the
            // native queue handle.
            this.Handle = WaitHandle.InvalidHandle;
        }
    }
}
