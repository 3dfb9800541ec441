/*
 * Watches network adapter changes reported by the driver at "UIO1:" and republishes them as the
 * AdapterChanged event from one process-wide instance. Start creates a point-to-point message
 * queue and a background worker thread. The worker first reports the current bindings, then
 * registers the queue for connect, disconnect, bind, unbind, arrival and removal notifications,
 * and reads queued messages until told to stop. Stop and Dispose both go through StopWorker, which
 * sets the stop flag, wakes the pending wait, releases the queue and joins the thread. The queue
 * fields are shared with the worker, so the worker takes a local copy of the queue before using
 * it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    [SuppressMessage("Microsoft.Maintainability", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Dispose() called in Dispose(bool) so it will not be seen")]
    internal sealed class AdapterStatusMonitorImplementation : IDisposable
    {
        #region Private Member Variables

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        private static readonly AdapterStatusMonitorImplementation Instance;
        private static readonly log4net.ILog Logger;

        /// <summary>
        /// Native queue handle returned by PointToPointMessageQueue.Create; IntPtr.Zero means no
        /// queue exists, and Start tests it to decide whether to create one.
        /// </summary>
        private IntPtr _messageQueueHandle = IntPtr.Zero;
        /// <summary>
        /// Wrapper over the handle; StopWorker sets it to null from another thread, which is why
        /// the worker reads it through a local copy.
        /// </summary>
        private PointToPointMessageQueue _messageQueue;

        /// <summary>
        /// Non-null from Start until StopWorker has joined or aborted the thread; Start only
        /// launches a thread when this is null.
        /// </summary>
        private Thread _monitorThread;

        /// <summary>
        /// Volatile so the worker loop sees a stop request set by StopWorker on another thread.
        /// </summary>
        private volatile bool _stopWorker;
        /// <summary>
        /// Set once by Dispose(bool) so cleanup runs at most once; volatile because IsActive may be
        /// read from any thread.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Tells the worker to report existing bindings before it registers for notifications;
        /// Start sets it to true.
        /// </summary>
        private bool _handleExisting;
        #endregion

        #region Static Constructors
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1409:RemoveUnnecessaryCode",
            Justification = "Necessary for Singleton implementation. See http://csharpindepth.com/articles/general/singleton.aspx.")]
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static AdapterStatusMonitorImplementation()
        {
            // Instance is built before Logger is assigned, so the private constructor must not use
            // Logger.
            Instance = new AdapterStatusMonitorImplementation();
            Logger = log4net.LogManager.GetLogger(typeof(AdapterStatusMonitorImplementation));
        }
        #endregion

        #region Private Constructors
        private AdapterStatusMonitorImplementation()
        {
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Logic for clean-up is in Dispose(bool) and called by Dispose()")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dispose(bool) will not be seen by compiler like it should be")]
        ~AdapterStatusMonitorImplementation()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
        #endregion

        #region Instance
        /// <summary>
        /// Gets the adapter status monitor implementation instance.
        /// </summary>
        /// <value>
        /// The adapter status monitor implementation instance.
        /// </value>
        public static AdapterStatusMonitorImplementation AdapterStatusMonitorImplementationInstance
        {
            get
            {
                return Instance;
            }
        }
        #endregion

        #region Properties

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
            Justification = "By design, Monostate")]
        public bool IsActive
        {
            get
            {
                // Active means a queue wrapper exists and Dispose has not run; a running thread
                // alone does not count, so this is false once StopWorker clears the queue.
                return _messageQueue != null && !_disposed;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Starts waiting for network adapter notifications.
        /// </summary>
        public void Start()
        {
            // A queue is created only when no handle is held, so a second Start keeps the first
            // queue.
            if (_messageQueueHandle == IntPtr.Zero)
            {
                try
                {
                    _handleExisting = true;

                    // The last read size used in ProcessAdapterNotifications is 532 bytes, the
                    // same value passed here.
                    _messageQueueHandle = PointToPointMessageQueue.Create(
                        64,
                        532,
                        true,
                        PointToPointMessageQueue.Options.None);

                    _messageQueue = new PointToPointMessageQueue(_messageQueueHandle);
                }
                catch (Exception)
                {
                    // Releases whatever was built and rethrows; because this marks the instance
                    // disposed, IsActive stays false afterwards.
                    Dispose(true);
                    throw;
                }
            }

            // The thread starts after the queue exists, because the worker copies _messageQueue
            // once and only registers for notifications if that copy is non-null.
            if (_monitorThread == null)
            {
                _monitorThread = new Thread(MonitorWorker) { Name = "NDIS Notification Worker" };
                // Reset before the thread starts, so a thread started after an earlier StopWorker
                // does not exit at once.
                _stopWorker = false;
                _monitorThread.Start();
            }
        }

        /// <summary>
        /// Stops waiting for network adapter notifications.
        /// </summary>
        public void Stop()
        {
            // Without a queue there is nothing to stop, so this does nothing before Start or after
            // a previous Stop or Dispose.
            if (IsActive)
            {
                StopWorker();
            }
        }

        /// <summary>
        /// Stops the monitor thread and releases the message queue.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Logic for clean-up is in Dispose(bool) and called by Dispose()")]
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Dispose(bool) will not be seen by compiler like it should be")]
        public void Dispose()
        {
            Dispose(true);
            
            // Suppressed after cleanup so the finalizer does not run Dispose(false) later.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised on the worker thread for each binding found at startup and for each queued
        /// notification, so handlers run on that thread.
        /// </summary>
        public event EventHandler<NetworkAdapterChangedEventArgs> AdapterChanged;
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RaiseAdapterChanged(NetworkAdapterChangedEventArgs args)
        {
            try
            {
                // Handler exceptions are logged here so a throwing subscriber cannot end the
                // worker loop or the enumeration.
                if (AdapterChanged != null) { AdapterChanged(this, args); }
            }
            catch (Exception ex)
            {
                Logger.Error("Unhandled exception while raising event", ex);
            }
        }

        #endregion Events

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke",
            Justification = "Platform does not support DllImport SetLastError=true for our P/Invokes. Explictly using Marshal.GetLastError().")]
        private static IntPtr OpenDriverHandle()
        {
            // Each call opens its own handle with no sharing and the overlapped flag; the caller
            // must close it.
            var ndisHandle = NativeMethods.CreateFile(
                                            @"UIO1:",
                                            NativeEnums.FileAccess.All,
                                            NativeEnums.ShareMode.None,
                                            IntPtr.Zero,
                                            NativeEnums.CreateDisposition.OpenExisting,
                                            NativeEnums.FlagsAndAttribute.AttributeNormal | NativeEnums.FlagsAndAttribute.FlagOverlapped,
                                            IntPtr.Zero);

            // On failure the invalid handle is still returned, so callers compare the result with
            // INVALID_HANDLE_VALUE before use.
            if (ndisHandle == NativeConstants.INVALID_HANDLE_VALUE)
            {
                // Need to save immediately any failures returned by Win32, before other Marshal APIs are called
                var win32Error = Marshal.GetLastWin32Error();
                Logger.Error(String.Format(
                    CultureInfo.InvariantCulture,
                    "Failed to open NDISUIO driver (Error={0})",
                    win32Error));
            }

            return ndisHandle;
        }

        /// <summary>
        /// Enumerates bindings by index from 0 upward, raising Bind for each and MediaConnect when
        /// that device's query returns Data of 0; the loop ends at the first failing call.
        /// </summary>
        private void HandleExistingDevices()
        {
            var ndisHandle = OpenDriverHandle();
            if (ndisHandle != NativeConstants.INVALID_HANDLE_VALUE)
            {
                var bindings = new NDISUIO_QUERY_BINDING();

                bool status;
                var i = 0;
                do
                {
                    // Post-increment: the first call asks for binding 0, the next for 1, and so
                    // on.
                    bindings.BindigIndex = i++;
                    int TempInt;
                    // One buffer is both the 20-byte input and the output of up to 1024 bytes, so
                    // DeviceName below is read from what the driver wrote back.
                    status = NativeMethods.DeviceIoControl(ndisHandle, 0x12080Cu, bindings.GetBuffer(),
                        20, bindings.GetBuffer(), 1024, out TempInt, IntPtr.Zero);

                    // Read straight after the call so no later interop call overwrites the error.
                    var lastError = Marshal.GetLastWin32Error();

                    if (status) // process until while call fails (ERROR_NO_MORE_ITEMS)
                    {
                        var deviceName = bindings.DeviceName;
                        RaiseAdapterChanged(new NetworkAdapterChangedEventArgs(deviceName, NetworkNotificationTypes.Bind));

                        // A new query object per device; its Data field is read back from this
                        // same object after the call.
                        var mediaStateQuery = new NDISUIO_QUERY_OID(0x10114u, deviceName);

                        var bufferSize = Marshal.SizeOf(mediaStateQuery);
                        int bytesReturned;
                        // status is reassigned here, so a failed media query is logged and also
                        // ends the enumeration loop.
                        status = NativeMethods.DeviceIoControl(ndisHandle, 0x120804u, mediaStateQuery, bufferSize, IntPtr.Zero, bufferSize, out bytesReturned, IntPtr.Zero);
                        lastError = Marshal.GetLastWin32Error();

                        if (status)
                        {
                            // Data of 0 raises MediaConnect; any other value adds nothing beyond
                            // the Bind already raised.
                            if (mediaStateQuery.Data == 0)
                            {
                                RaiseAdapterChanged(new NetworkAdapterChangedEventArgs(deviceName, NetworkNotificationTypes.MediaConnect));
                            }
                        }
                        else
                        {
                            Logger.Error(String.Format(
                                CultureInfo.InvariantCulture,
                                "Query NDIS Media Status failed (Error={0})",
                                lastError));
                        }
                    }
                    else if (lastError != 259)
                    {
                        // Error 259 is not logged; any other failure is, and both end the loop
                        // because status is false.
                        Logger.Error(String.Format(
                            CultureInfo.InvariantCulture,
                            "Query NDIS Binding Information failed (Error={0})",
                            lastError));
                    }
                }
                while (status);

                // Only the enumeration handle is closed here; the notification handle is opened
                // separately by RequestAdapterNotifications.
                NativeMethods.CloseHandle(ndisHandle);
            }
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke",
            Justification = "Platform does not support DllImport SetLastError=true for our P/Invokes. Explictly using Marshal.GetLastError().")]
        private static IntPtr RequestAdapterNotifications(PointToPointMessageQueue msgQueue, NetworkNotificationTypes notificationsToRegister)
        {
            var ndisHandle = OpenDriverHandle();

            if (ndisHandle != NativeConstants.INVALID_HANDLE_VALUE)
            {
                // The queue handle and the notification mask (as a uint) go to the driver in one
                // structure, so it can post matching events into that queue.
                var reqNotification = new NDISUIO_REQUEST_NOTIFICATION(msgQueue.Handle, (uint)notificationsToRegister);

                int bytesReturned;
                // Sends 8 bytes of input and asks for no output.
                var status = NativeMethods.DeviceIoControl(
                                    ndisHandle,
                                    0x12081Cu,
                                    reqNotification,
                                    8,
                                    IntPtr.Zero,
                                    0,
                                    out bytesReturned,
                                    IntPtr.Zero);

                if (!status)
                {
                    // Need to save immediately any failures returned by Win32, before other Marshal APIs are called
                    var win32Error = Marshal.GetLastWin32Error();
                    Logger.Error(String.Format(
                        CultureInfo.CurrentCulture,
                        "Failed to register notifications (Win32 Error={0})",
                        win32Error));

                    // On failure the handle is closed and INVALID_HANDLE_VALUE returned, so
                    // MonitorWorker skips processing.
                    NativeMethods.CloseHandle(ndisHandle);

                    ndisHandle = NativeConstants.INVALID_HANDLE_VALUE;
                }
            }

            // On success the handle stays open; the caller owns it and must cancel the
            // registration before closing it.
            return ndisHandle;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke",
            Justification = "Platform does not support DllImport SetLastError=true for our P/Invokes. Explictly using Marshal.GetLastError().")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "More readable as one method.")]
        private void ProcessAdapterNotifications(PointToPointMessageQueue queue)
        {
            try
            {
                // One notification buffer is reused; each read overwrites it before the event args
                // are built from it.
                var notification = new NDISUIO_DEVICE_NOTIFICATION();
                do
                {
                    // Blocks until a message arrives or StopWorker calls AbortWait; the flag is
                    // checked right after, so an aborted wait exits without reading.
                    var signalled = queue.Wait();

                    if (_stopWorker)
                    {
                        break;
                    }

                    if (signalled)
                    {
                        // Reads up to 532 bytes; a size of 0 or less is logged and the loop waits
                        // again.
                        var size = queue.Read(notification.GetBuffer(), 532);

                        if (size > 0)
                        {
                            // NotificationType is cast straight to NetworkNotificationTypes, so
                            // the driver's value must match that enum.
                            var args = new NetworkAdapterChangedEventArgs(notification.DeviceName, (NetworkNotificationTypes)notification.NotificationType);
                            RaiseAdapterChanged(args);
                        }
                        else
                        {
                            Logger.Error("MonitorWorker: Queue read failed.");
                        }
                    }
                    else
                    {
                        // Need to save immediately any failures returned by Win32, before other Marshal APIs are called
                        var error = Marshal.GetLastWin32Error();
                        Logger.Error(String.Format(
                            CultureInfo.InvariantCulture,
                            "PointToPointMessageQueue.Wait() failed (Error={0})",
                            error));
                    }
                }
                while (!_stopWorker);
            }
            catch (Exception ex)
            {
                // Any exception ends the loop; the finally block in MonitorWorker still cancels
                // the registration and closes the handle.
                Logger.Error("Unexpected exception. Exiting", ex);
            }
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke",
            Justification = "Platform does not support DllImport SetLastError=true for our P/Invokes. Explictly using Marshal.GetLastError().")]
        private static void CancelAdapterNotifications(IntPtr ndisHandle)
        {
            int bytesReturned;
            // Sends the cancel request with no buffers on the handle that registered; a failure is
            // only logged.
            var status = NativeMethods.DeviceIoControl(
                                ndisHandle,
                                0x120820u,
                                IntPtr.Zero,
                                0,
                                IntPtr.Zero,
                                0,
                                out bytesReturned,
                                IntPtr.Zero);

            if (!status)
            {
                // Need to save immediately any failures returned by Win32, before other Marshal APIs are called
                var lastError = Marshal.GetLastWin32Error();
                Logger.Error(String.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to register notifications (Win32 Error={0})",
                    lastError));
            }
        }

        private void MonitorWorker()
        {
            Logger.Info("MonitorWorker: started.");

            // Marked background so the thread does not keep the process alive if it is never
            // stopped.
            Thread.CurrentThread.IsBackground = true;

            // Existing bindings are reported before notifications are requested.
            if(_handleExisting)
            {
                HandleExistingDevices();
            }

            // Local copy because StopWorker may set _messageQueue to null while this thread runs.
            var queue = _messageQueue;
            if (queue != null)
            {
                var monitorHandle = RequestAdapterNotifications(
                    queue,
                    NetworkNotificationTypes.MediaConnect |
                    NetworkNotificationTypes.MediaDisconnect |
                    NetworkNotificationTypes.Bind |
                    NetworkNotificationTypes.Unbind |
                    NetworkNotificationTypes.AdapterArrival |
                    NetworkNotificationTypes.AdapterRemoval);

                // NOTE: We cannot call CloseHandle until after calling CancelAdapterNotifications or our call will fail.

                if (monitorHandle != NativeConstants.INVALID_HANDLE_VALUE)
                {
                    // The notification handle will be closed after monitoring completes

                    try
                    {
                        ProcessAdapterNotifications(queue);
                    }
                    finally
                    {
                        // Runs even if processing throws, so the registration is cancelled before
                        // its handle is closed.
                        CancelAdapterNotifications(monitorHandle);
                        NativeMethods.CloseHandle(monitorHandle);
                    }
                }
            }

            Logger.Info("MonitorWorker: terminated.");
        }

        /// <summary>
        /// Order: set the flag, wake the wait so the worker sees it, release the queue, then join
        /// the thread.
        /// </summary>
        private void StopWorker()
        {
            if (_monitorThread != null)
            {
                _stopWorker = true;

                if (_messageQueue != null)
                {
                    _messageQueue.AbortWait();

                    _messageQueue.Dispose();
                    _messageQueue = null;

                    // The raw handle is closed and zeroed here, so Dispose(bool) does not close it
                    // a second time.
                    NativeMethods.CloseMsgQueue(_messageQueueHandle);
                    _messageQueueHandle = IntPtr.Zero;
                }

                // Waits at most 5000 ms; if the worker is still running, it is aborted.
                if (!_monitorThread.Join(5000))
                {
                    _monitorThread.Abort();
                }

                // Cleared so a later Start creates a new thread.
                _monitorThread = null;
            }
        }

        /// <summary>
        /// Runs once; when a thread exists, StopWorker already clears the queue and handle, so the
        /// later blocks only act when no worker was started.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            StopWorker();

            if (disposing)
            {
                if (_messageQueue != null)
                {
                    _messageQueue.Dispose();
                    _messageQueue = null;
                }
            }

            if (_messageQueueHandle != IntPtr.Zero)
            {
                // A failed close is logged, and the handle is still cleared afterwards.
                if (!NativeMethods.CloseMsgQueue(_messageQueueHandle))
                {
                    // Need to save immediately any failures returned by Win32, before other Marshal APIs are called
                    var lastError = Marshal.GetLastWin32Error();
                    Logger.Error(String.Format(
                        CultureInfo.InvariantCulture,
                        "NativeMethods.CloseMsgQueue failed (Error={0})",
                        lastError));
                }

                _messageQueueHandle = IntPtr.Zero;
            }
        }

    }
}
