/*
 * Listens for system power notifications. Start creates a point-to-point message queue, registers
 * it with RequestPowerNotifications for the given flags and asks the system to enter the ON power
 * state. A worker thread blocks on the queue, reads each POWER_BROADCAST message and raises
 * PowerStatusChanged with its message, flags and power state. Stop and Dispose share one path that
 * unregisters, wakes and joins the worker, and then closes the queue.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Threading;

    using PRIRONOR.Spectra.DdkWrapper;

    using log4net;

    internal class PowerMonitor : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PowerMonitor));

        /// <summary>
        /// Raw read handle from PointToPointMessageQueue.Create, closed with CloseMsgQueue on both
        /// the explicit and the finalizer dispose paths.
        /// </summary>
        private IntPtr _messageQueueHandle;
        private PointToPointMessageQueue _messageQueue;
        private Thread _monitorThread;

        private volatile bool _disposed;
        /// <summary>
        /// StopWorker sets this before AbortWait, so the woken worker treats the wake as a stop
        /// rather than as a message or an error.
        /// </summary>
        private volatile bool _stopWorker;

        /// <summary>
        /// Registration handle from RequestPowerNotifications, cleared only when
        /// StopPowerNotifications returns 0.
        /// </summary>
        private IntPtr _handle;

        public PowerMonitor()
        {
        }

        ~PowerMonitor()
        {
            Dispose(false);
        }

        public bool IsActive { get; private set; }

        public void Start(PowerBroadcastType flags)
        {
            // The queue and worker are created only while IsActive is false; the registration and
            // power-state call below run on every Start.
            if (!IsActive)
            {
                try
                {
                    _messageQueueHandle = PointToPointMessageQueue.Create(0, POWER_BROADCAST.MaxSize, true, PointToPointMessageQueue.Options.NoPrecommit);
                    _messageQueue = new PointToPointMessageQueue(_messageQueueHandle);

                    _monitorThread = new Thread(MonitorWorker) { Name = "Power Notification Worker" };
                    _monitorThread.Start();
                }
                catch (Exception)
                {
                    // A failure during setup runs the full dispose path, which releases any partly
                    // built queue or thread and marks this instance disposed before the exception
                    // is rethrown.
                    Dispose(true);
                    throw;
                }
            }

            // Uses _messageQueue.Handle, so the setup above must have produced a queue.
            _handle = NativeMethods.RequestPowerNotifications(_messageQueue.Handle, (int)flags);
            if (_handle == IntPtr.Zero)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }

            // Any nonzero return counts as failure and is reported with its code in the exception
            // message.
            var error = NativeMethods.SetSystemPowerState(null, (int)POWER_STATE.POWER_STATE_ON, 0);
            if (error != 0)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Couldn't set the system power state. Error: {0}.", error));
            }
        }

        public void Stop()
        {
            // Stop disposes, so after it a later Dispose returns at the guard.
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public event EventHandler<PowerStatusChangedEventArgs> PowerStatusChanged;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RaisePowerStatusChanged(PowerStatusChangedEventArgs args)
        {
            // Handler exceptions are logged and swallowed so the worker loop keeps running, and
            // handlers run on the worker thread.
            try
            {
                if (PowerStatusChanged != null)
                {
                    PowerStatusChanged(this, args);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unhandled exception while raising event", ex);
            }
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1404:CallGetLastErrorImmediatelyAfterPInvoke")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MonitorWorker()
        {
            Logger.Info("MonitorWorker: started.");

            Thread.CurrentThread.IsBackground = true;

            // Local copy, so the loop keeps using the same queue even if Dispose clears the field.
            var queue = _messageQueue;
            if (queue != null)
            {
                try
                {
                    do
                    {
                        // Blocks until a message arrives or StopWorker calls AbortWait.
                        var ok = queue.Wait();

                        if (!_stopWorker)
                        {
                            if (ok)
                            {
                                // Read the message
                                var message = new POWER_BROADCAST();
                                var result = queue.Read(message.GetBuffer(), POWER_BROADCAST.MaxSize);
                                // A read of zero or less is logged, and the loop waits again.
                                if (result > 0)
                                {
                                    var e = new PowerStatusChangedEventArgs(message.Message, message.Flags, message.SystemPowerState);
                                    RaisePowerStatusChanged(e);
                                }
                                else
                                {
                                    Logger.Error("MonitorWorker: Queue read failed.");
                                }
                            }
                            else
                            {
                                // The wait failure is only logged with the last Win32 error, and
                                // the loop continues.
                                var error = Marshal.GetLastWin32Error();
                                Logger.Error(string.Format(CultureInfo.InvariantCulture, "PointToPointMessageQueue.Wait() failed (Error={0})", error));
                            }
                        }
                    }
                    while (!_stopWorker);
                }
                catch (Exception ex)
                {
                    // Any exception ends the loop, after which no more events are raised.
                    Logger.Error("Unexpected exception. Exiting", ex);
                }
            }

            Logger.Info("MonitorWorker: terminated");
        }

        private void StopPowerNotifications()
        {
            if (_handle != IntPtr.Zero)
            {
                var result = NativeMethods.StopPowerNotifications(_handle);
                // A zero return clears the handle; any other value is logged with the last Win32
                // error and the handle is kept.
                if (result == 0)
                {
                    _handle = IntPtr.Zero;
                }
                else
                {
                    var error = Marshal.GetLastWin32Error();
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "NativeMethods.StopPowerNotifications failed (Error={0})", error));
                }
            }
        }

        private void StopWorker()
        {
            if (_messageQueue != null)
            {
                // The flag is set first and AbortWait comes second, so the woken worker sees the
                // flag and leaves the loop.
                _stopWorker = true;
                _messageQueue.AbortWait();
            }

            if (_monitorThread != null)
            {
                // Waits up to 5 s for the worker to finish and aborts it if it has not.
                if (!_monitorThread.Join(5000))
                {
                    _monitorThread.Abort();
                }

                _monitorThread = null;
            }
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Set before any cleanup, so a later call from Stop, Dispose or the finalizer returns
            // at the guard.
            _disposed = true; // mark as disposed

            // Notifications are stopped and the worker joined before the queue is disposed and
            // closed, so the worker is no longer waiting on the queue then. Both steps also run on
            // the finalizer path.
            StopPowerNotifications();
            StopWorker();

            // The managed wrapper is disposed only on the explicit path, while the raw handle
            // below is closed on both paths.
            if (disposing)
            {
                // dispose of managed resources
                if (_messageQueue != null)
                {
                    _messageQueue.Dispose();
                    _messageQueue = null;
                }
            }

            // Release unmanaged resources
            if (_messageQueueHandle != IntPtr.Zero)
            {
                if (!NativeMethods.CloseMsgQueue(_messageQueueHandle))
                {
                    var error = Marshal.GetLastWin32Error();
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "NativeMethods.CloseMsgQueue failed (Error={0})", error));
                }

                _messageQueueHandle = IntPtr.Zero;
            }
        }
    }
}
