namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using PRIRONOR.Spectra.DdkWrapper;

    /// <summary>
    /// The process-wide device notification source: one message queue that the operating system
    /// fills with DEVDETAIL records for every requested device class, read by a worker thread
    /// that raises DeviceChanged. Classes started with a debounce time report a change only after
    /// the device stayed in the new state for that time.
    /// </summary>
    internal sealed class DeviceMonitorImplementation : IDisposable
    {
        /// <summary>DEVDETAIL: class GUID, reserved word, attached flag, name length, name.</summary>
        private const int DevDetailHeaderSize = 28;

        private const int MaxMessageSize = DevDetailHeaderSize + (2 * NativeConstants.MAX_PATH) + NativeConstants.DEVDETAIL_EXTRA_BYTES;

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DeviceMonitorImplementation));

        private static readonly DeviceMonitorImplementation Instance = new DeviceMonitorImplementation();

        private readonly object _lock = new object();

        private readonly Dictionary<Guid, NotificationHandle> _notifications = new Dictionary<Guid, NotificationHandle>();

        private readonly Dictionary<Guid, int[]> _debounceTimes = new Dictionary<Guid, int[]>();

        private readonly Dictionary<string, Timer> _pendingChanges = new Dictionary<string, Timer>();

        private IntPtr _messageQueueHandle = IntPtr.Zero;

        private PointToPointMessageQueue _messageQueue;

        private Thread _monitorThread;

        private volatile bool _stopWorker;

        private bool _disposed;

        private DeviceMonitorImplementation()
        {
        }

        public static DeviceMonitorImplementation DeviceMonitorImplementationInstance
        {
            get { return Instance; }
        }

        public event EventHandler<DeviceChangedEventArgs> DeviceChanged;

        /// <summary>Gets a value indicating whether any device class is being watched.</summary>
        public bool IsActive
        {
            get
            {
                lock (_lock)
                {
                    return !_disposed && _notifications.Count > 0;
                }
            }
        }

        /// <summary>
        /// Starts notifications for a device class, or adds a registration if it is running.
        /// </summary>
        public void Start(Guid deviceClass, int attachDebounceTime, int detachDebounceTime)
        {
            lock (_lock)
            {
                NotificationHandle handle;
                if (_notifications.TryGetValue(deviceClass, out handle))
                {
                    handle.AddRegistration();
                    return;
                }

                EnsureWorker();

                var classId = deviceClass;
                var notificationHandle = RequestDeviceNotifications(ref classId, _messageQueueHandle, true);
                if (notificationHandle == IntPtr.Zero)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }

                bool debounced = attachDebounceTime > 0 || detachDebounceTime > 0;
                _notifications.Add(deviceClass, new NotificationHandle(notificationHandle, debounced));
                _debounceTimes[deviceClass] = new[] { attachDebounceTime, detachDebounceTime };
            }
        }

        /// <summary>
        /// Removes one registration of a device class; the last one stops its notifications.
        /// </summary>
        public void Stop(Guid deviceClass)
        {
            lock (_lock)
            {
                NotificationHandle handle;
                if (!_notifications.TryGetValue(deviceClass, out handle) || handle.RemoveRegistration())
                {
                    return;
                }

                StopDeviceNotifications(handle.Handle);
                _notifications.Remove(deviceClass);
                _debounceTimes.Remove(deviceClass);
            }
        }

        /// <summary>Stops the notifications of every device class.</summary>
        public void StopAll()
        {
            lock (_lock)
            {
                foreach (var handle in _notifications.Values)
                {
                    StopDeviceNotifications(handle.Handle);
                }

                _notifications.Clear();
                _debounceTimes.Clear();
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
            }

            StopAll();
            StopWorker();
        }

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr RequestDeviceNotifications(ref Guid devclass, IntPtr hMsgQ, bool fAll);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool StopDeviceNotifications(IntPtr h);

        private void EnsureWorker()
        {
            if (_messageQueueHandle == IntPtr.Zero)
            {
                _messageQueueHandle = PointToPointMessageQueue.Create(0, MaxMessageSize, true, PointToPointMessageQueue.Options.None);
                _messageQueue = new PointToPointMessageQueue(_messageQueueHandle);
            }

            if (_monitorThread == null)
            {
                _stopWorker = false;
                _monitorThread = new Thread(MonitorWorker) { Name = "Device Notification Worker", IsBackground = true };
                _monitorThread.Start();
            }
        }

        private void StopWorker()
        {
            var thread = _monitorThread;
            if (thread != null)
            {
                _stopWorker = true;
                _messageQueue.AbortWait();
                thread.Join(5000);
                _monitorThread = null;
            }

            if (_messageQueue != null)
            {
                _messageQueue.Dispose();
                _messageQueue = null;
                NativeMethods.CloseMsgQueue(_messageQueueHandle);
                _messageQueueHandle = IntPtr.Zero;
            }

            lock (_pendingChanges)
            {
                foreach (var timer in _pendingChanges.Values)
                {
                    timer.Dispose();
                }

                _pendingChanges.Clear();
            }
        }

        private void MonitorWorker()
        {
            var buffer = new byte[MaxMessageSize];
            var queue = _messageQueue;
            try
            {
                while (!_stopWorker)
                {
                    if (!queue.Wait() || _stopWorker)
                    {
                        continue;
                    }

                    int size = queue.Read(buffer, buffer.Length);
                    if (size >= DevDetailHeaderSize)
                    {
                        OnNotification(ParseDevDetail(buffer, size));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Device notification worker ended unexpectedly.", ex);
            }
        }

        private static DeviceChangedEventArgs ParseDevDetail(byte[] buffer, int size)
        {
            var guidBytes = new byte[16];
            Array.Copy(buffer, 0, guidBytes, 0, 16);
            bool attached = BitConverter.ToInt32(buffer, 20) != 0;
            int nameBytes = Math.Min(BitConverter.ToInt32(buffer, 24), size - DevDetailHeaderSize);
            string name = Encoding.Unicode.GetString(buffer, DevDetailHeaderSize, Math.Max(0, nameBytes)).TrimEnd('\0');
            return new DeviceChangedEventArgs(name, new Guid(guidBytes), attached);
        }

        private void OnNotification(DeviceChangedEventArgs args)
        {
            int[] debounce;
            lock (_lock)
            {
                if (!_debounceTimes.TryGetValue(args.DeviceClass, out debounce))
                {
                    debounce = new[] { 0, 0 };
                }
            }

            int delay = args.Attached ? debounce[0] : debounce[1];
            string key = args.DeviceClass + "|" + args.Name;
            lock (_pendingChanges)
            {
                // A change that arrives while the previous one is still pending replaces it, so a
                // device that flaps within the debounce time reports only its final state.
                Timer pending;
                if (_pendingChanges.TryGetValue(key, out pending))
                {
                    pending.Dispose();
                    _pendingChanges.Remove(key);
                }

                if (delay > 0)
                {
                    Timer timer = null;
                    timer = new Timer(
                        state =>
                        {
                            lock (_pendingChanges)
                            {
                                Timer current;
                                if (!_pendingChanges.TryGetValue(key, out current) || current != timer)
                                {
                                    return;
                                }

                                _pendingChanges.Remove(key);
                                timer.Dispose();
                            }

                            RaiseDeviceChanged(args);
                        });
                    _pendingChanges[key] = timer;
                    timer.Change(delay, Timeout.Infinite);
                    return;
                }
            }

            RaiseDeviceChanged(args);
        }

        private void RaiseDeviceChanged(DeviceChangedEventArgs args)
        {
            try
            {
                var handler = DeviceChanged;
                if (handler != null)
                {
                    handler(this, args);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unhandled exception while raising event", ex);
            }
        }
    }
}
