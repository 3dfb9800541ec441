using System;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Default implementation of IWindowsNativeMethods.
    /// </summary>
    internal class WindowsNativeMethods : IWindowsNativeMethods
    {
        /// <summary>
        /// These are the standard Win32 wait result codes. WAIT_FAILED is 0xFFFFFFFF seen as a
        /// signed int, which is why it reads as -1.
        /// </summary>
        public const int WAIT_TIMEOUT = 258;
        public const int WAIT_FAILED = -1;
        public const int WAIT_OBJECT_0 = 0;
        /// <summary>
        /// A result from 128 up to 128 plus nCount minus 1 means an abandoned object; subtracting
        /// 128 gives its index in the handle array.
        /// </summary>
        public const int WAIT_ABANDONED_0 = 128;

        /// <summary>
        /// Creates or opens a named or unnamed event object.
        /// </summary>
        /// <param name="lpEventAttributes">A pointer to a SECURITY_ATTRIBUTES structure.</param>
        /// <param name="bManualReset">If this parameter is TRUE, the function creates a manual-reset event object, which requires the use of the ResetEvent function to set the event state to nonsignaled. If this parameter is FALSE, the function creates an auto-reset event object, and system automatically resets the event state to nonsignaled after a single waiting thread has been released.</param>
        /// <param name="bInitialState">If this parameter is TRUE, the initial state of the event object is signaled; otherwise, it is nonsignaled.</param>
        /// <param name="lpName">Pointer to a null-terminated string specifying the name of the event object. The name is limited to MAX_PATH characters. Name comparison is case sensitive.</param>
        /// <returns>If the function succeeds, the return value is a handle to the event object.</returns>
        /// <remarks>http://msdn.microsoft.com/en-us/library/aa908851.aspx</remarks>
        public IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName)
        {
            // The handle returned here must be released with CloseHandle, and a zero return means
            // creation failed.
            return NativeMethods.CreateEvent(lpEventAttributes, bManualReset, bInitialState, lpName);
        }

        /// <summary>
        /// Waits until the specified object is in the signaled state or the time-out interval elapses.
        /// </summary>
        /// <param name="nCount">The number of object handles in the handles array. The maximum number of object handles is MAXIMUM_WAIT_OBJECTS (64).</param>
        /// <param name="lpHandles">An array of object handles. The array can contain handles to objects of different types. It may contain two handles to the same object. If duplicate handles are used, the parameter now counts the actual number of handle instances. If an object is specified multiple times, the number to be returned when it is signaled is the index corresponding to the first instance of the object's handle in the array.</param>
        /// <param name="fWaitAll">If TRUE, the function returns when the state of all objects in the lpHandles array is signaled. If FALSE, the function returns when the state of any one of the objects is set to signaled. In the latter case, the return value indicates the object whose state caused the function to return.</param>
        /// <param name="dwMilliseconds">The time-out interval, in milliseconds. The function returns if the interval elapses, even if the conditions specified by the fWaitAll parameter are not satisfied. If dwMilliseconds is zero, the function tests the states of the specified objects and returns immediately. If dwMilliseconds is WAIT_INFINITE, the function's time-out interval never elapses.</param>
        /// <returns>Return values:
        /// WAIT_OBJECT_0 - The state of any one of the objects is signaled. The return value minus WAIT_OBJECT_0 indicates the lpHandles array index of the object that satisfied the wait.
        /// WAIT_TIMEOUT - The time-out interval elapsed, and the conditions specified by the fWaitAll parameter are not satisfied.
        /// WAIT_FAILED - Failed</returns>
        /// <remarks>http://msdn.microsoft.com/en-us/library/aa909206.aspx</remarks>
        public int WaitForMultipleObjects(int nCount, IntPtr[] lpHandles, bool fWaitAll, uint dwMilliseconds)
        {
            // The native wait blocks the calling thread. A result of 0 up to nCount minus 1 gives
            // the index of the signaled handle, and nCount may not be more than 64.
            return NativeMethods.WaitForMultipleObjects(nCount, lpHandles, fWaitAll, dwMilliseconds);
        }

        /// <summary>
        /// Closes an open object handle.
        /// </summary>
        /// <param name="handle">Handle to a local object. This handle is returned by the CreateEvent, CreateMutex, CreateSemaphore, or OpenMsgQueue function.</param>
        /// <returns>The return value is TRUE if the function succeeds; otherwise, it is FALSE.</returns>
        public bool CloseHandle(IntPtr handle)
        {
            return NativeMethods.CloseHandle(handle);
        }

        /// <summary>
        /// Sets the specified event object to the signaled state.
        /// </summary>
        /// <param name="hObject">Handle to the event object, which can be either a manual-reset or auto-reset event object.</param>
        /// <returns>If the function succeeds, the return value is nonzero.</returns>
        /// <remarks>http://msdn.microsoft.com/en-us/library/aa909782.aspx</remarks>
        public bool SetEvent(IntPtr hObject)
        {
            return NativeMethods.SetEvent(hObject);
        }

        /// <summary>
        /// Sets the state of the specified event object to non-signaled.
        /// </summary>
        /// <param name="hObject">Handle to the event object. The CreateEvent or OpenEvent function returns this handle.</param>
        /// <returns>The return value is TRUE if the function succeeds; otherwise, it is FALSE.</returns>
        /// <remarks>http://msdn.microsoft.com/en-us/library/aa909247.aspx</remarks>
        public bool ResetEvent(IntPtr hObject)
        {
            return NativeMethods.ResetEvent(hObject);
        }
    }
}
