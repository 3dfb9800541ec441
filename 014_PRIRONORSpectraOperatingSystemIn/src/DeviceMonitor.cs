using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Device Monitoring interface for watching for device drivers loaded/unloaded
    /// </summary>
    public sealed class DeviceMonitor : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// This static lock is shared by every DeviceMonitor, like the static implementation
        /// singletons and RegisteredClasses it guards.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Device classes already started on the shared implementation, across all instances. A
        /// class is started only on its first registration.
        /// </summary>
        private static readonly List<Guid> RegisteredClasses = new List<Guid>();

        /// <summary>
        /// One entry per registered callback and class, across all instances.
        /// </summary>
        private static readonly List<Guid> ClassListeners = new List<Guid>();

        /// <summary>
        /// Maps each callback of this instance to the classes it asked for. Every callback still
        /// receives every device event, whatever classes it registered.
        /// </summary>
        private readonly Dictionary<Action<DeviceChangedEventArgs>, IEnumerable<Guid>> _callBacks = new Dictionary<Action<DeviceChangedEventArgs>, IEnumerable<Guid>>();

        private readonly List<Action<NetworkAdapterChangedEventArgs>> _adapterCallbacks = new List<Action<NetworkAdapterChangedEventArgs>>();

        /// <summary>
        /// Devices currently attached, replayed to each new device callback so it learns state it
        /// missed.
        /// </summary>
        private readonly List<DeviceChangedEventArgs> _existingDevices = new List<DeviceChangedEventArgs>();

        /// <summary>
        /// Adapter events currently held as live, replayed to each new adapter callback.
        /// </summary>
        private readonly List<NetworkAdapterChangedEventArgs> _existingNetworkAdapters = new List<NetworkAdapterChangedEventArgs>();

        private static DeviceMonitorImplementation _deviceMonitorImplementation;
        private static AdapterStatusMonitorImplementation _adapterMonitorImplementation;

        /// <summary>
        /// Number of instances not yet disposed. The last one to be disposed releases the shared
        /// implementations.
        /// </summary>
        private static int _instanceCount;
        #endregion

        #region Constructors/Destructors
        public DeviceMonitor()
        {
            lock (LockObject)
            {
                _instanceCount++;
            }

            // Both static fields point at process-wide singletons, so each instance adds its own
            // handlers to the same native monitors.
            _deviceMonitorImplementation = DeviceMonitorImplementation.DeviceMonitorImplementationInstance;
            _deviceMonitorImplementation.DeviceChanged += OnDeviceChanged;

            _adapterMonitorImplementation = AdapterStatusMonitorImplementation.AdapterStatusMonitorImplementationInstance;
            _adapterMonitorImplementation.AdapterChanged += OnAdapterChanged;
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="DeviceMonitor" /> is reclaimed by garbage collection.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Dispose is also available as a method on the object")]
        ~DeviceMonitor()
        {
            Dispose(false);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            get { return DeviceMonitorImpl.IsActive; }
        }

        /// <summary>
        /// Gets or sets the USB function attach debounce time.
        /// </summary>
        /// <remarks>
        /// The debounce time additionally delays receiving a USB attach event to accommodate
        /// situations where USB attach and detach events are received in quick succession.
        /// 
        /// This setting only applies to the USB function serial cable, Communication Class.
        /// </remarks>
        /// <value>USB function attached debounce time, in milliseconds</value>
        public int UsbFunctionAttachDebounceTime { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the USB function detach debounce time.
        /// </summary>
        /// <remarks>
        /// The debounce time additionally delays receiving a USB dettach event to accommodate
        /// situations where USB attach and detach events are received in quick succession.
        /// 
        /// This setting only applies to the USB function serial cable, Communication Class.
        /// </remarks>
        /// <value>USB function detached debounce time, in millseconds</value>
        public int UsbFunctionDetachDebounceTime { 
            get; 
            set; 
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Registers the device notifications.
        /// </summary>
        /// <param name="notificationCallback">The notification callback.</param>
        /// <param name="deviceClasses">The device classes.</param>
        public void RegisterDeviceNotifications(Action<DeviceChangedEventArgs> notificationCallback, IEnumerable<Guid> deviceClasses)
        {
            if (notificationCallback == null)
            {
                throw new ArgumentNullException("notificationCallback");
            }

            if (deviceClasses == null)
            {
                throw new ArgumentNullException("deviceClasses");
            }

            if (_callBacks.ContainsKey(notificationCallback))
            {
                throw new ArgumentException("notificationCallback already registered");
            }

            List<Guid> classes;

            lock (LockObject)
            {
                // The caller's sequence is copied once, so later changes to it do not alter what
                // this callback unregisters.
                classes = deviceClasses.ToList();
                _callBacks.Add(notificationCallback, classes);
                ClassListeners.AddRange(classes);
                foreach (var regClass in classes.Where(regClass => !RegisteredClasses.Contains(regClass)))
                {
                    RegisteredClasses.Add(regClass);
                    // Debounce times are read only when a class is first started. Changing them
                    // later does not affect a class that is already running.
                    if (regClass == DeviceClass.UsbFunctionSerialCable)
                    {
                        DeviceMonitorImpl.Start(regClass, UsbFunctionAttachDebounceTime, UsbFunctionDetachDebounceTime);
                    }
                    else
                    {
                        DeviceMonitorImpl.Start(regClass, 0, 0);
                    }
                }
            }

            // Replay runs after the callback is added and outside the lock, so a device event
            // arriving in between may reach the callback twice: once live and once in the replay.
            ReportExistingDevices(notificationCallback);
        }

        /// <summary>
        /// Unregisters the device notifications.
        /// </summary>
        /// <param name="notificationCallback">The notification callback.</param>
        public void UnregisterDeviceNotifications(Action<DeviceChangedEventArgs> notificationCallback)
        {
            // An unknown callback is ignored. A class is stopped and its cached devices dropped
            // only when no remaining callback of any instance lists that class.
            lock (LockObject)
            {
                if (_callBacks.ContainsKey(notificationCallback))
                {
                    var deregisteredClasses = _callBacks[notificationCallback];
                    _callBacks.Remove(notificationCallback);

                    foreach (var deregisteredClass in deregisteredClasses)
                    {
                        ClassListeners.Remove(deregisteredClass);
                        var classHandled = ClassListeners.Contains(deregisteredClass);

                        if (classHandled == false)
                        {
                            Stop(deregisteredClass);
                            RegisteredClasses.Remove(deregisteredClass);
                            lock (LockObject)
                            {
                                _existingDevices.RemoveAll(e => e.IsDeviceClass(deregisteredClass));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts monitoring for network adapters.
        /// </summary>
        /// <param name="callback">The callback.</param>
        public void StartNetworkStatus(Action<NetworkAdapterChangedEventArgs> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            if (_adapterCallbacks.Contains(callback))
            {
                throw new ArgumentException("callback is already registered!");
            }

            // The snapshot is replayed before the callback is added, so the callback sees existing
            // adapters before any live event.
            ReportExistingAdapters(callback);

            lock (LockObject)
            {
                _adapterCallbacks.Add(callback);
                // Called on every registration. The implementation creates its queue and thread
                // only when they are missing.
                AdapterStatusMonitorImpl.Start();
            }
        }

        /// <summary>
        /// Stops waiting for the specified device.
        /// </summary>
        /// <remarks>
        /// This allows adding new registrations for device classes that are already being monitored
        /// </remarks>
        /// <param name="deviceClass">The device class to stop.</param>
        public void Stop(Guid deviceClass)
        {
            lock (LockObject)
            {
                DeviceMonitorImpl.Stop(deviceClass);
            }
        }

        /// <summary>
        /// Stops monitoring the network adapters.
        /// </summary>
        /// <param name="callback">The callback to unregister.</param>
        public void StopNetworkStatus(Action<NetworkAdapterChangedEventArgs> callback)
        {
            lock (LockObject)
            {
                if (_adapterCallbacks.Contains(callback))
                {
                    _adapterCallbacks.Remove(callback);
                    // The adapter monitor stops and the replay cache is cleared only when the last
                    // adapter callback is removed.
                    if (_adapterCallbacks.Count == 0)
                    {
                        AdapterStatusMonitorImpl.Stop();
                        _existingNetworkAdapters.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Stops waiting for any device notifications.
        /// </summary>
        public void StopAll()
        {
            // Stops the native monitors but keeps callbacks and cached state.
            lock (LockObject)
            {
                DeviceMonitorImpl.StopAll();
                AdapterStatusMonitorImpl.Stop();
            }
        }

        /// <summary>
        /// Detaches this instance from the device and network adapter monitors; the last
        /// instance disposed releases the monitors.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a [device changed].
        /// </summary>
        public event EventHandler<DeviceChangedEventArgs> DeviceChanged
        {
            // Forwards to the shared implementation, so handlers receive events from every class
            // monitored by any instance.
            add { DeviceMonitorImpl.DeviceChanged += value; }
            remove { DeviceMonitorImpl.DeviceChanged -= value; }
        }

        /// <summary>
        /// Occurs when a [network adapter is changed].
        /// </summary>
        public event EventHandler<NetworkAdapterChangedEventArgs> NetworkAdapterChanged
        {
            add { AdapterStatusMonitorImpl.AdapterChanged += value; }
            remove { AdapterStatusMonitorImpl.AdapterChanged -= value; }
        }

        #endregion

        #region Private Properties
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "By Design, Monostate pattern")]
        private DeviceMonitorImplementation DeviceMonitorImpl
        {
            get { return _deviceMonitorImplementation; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "By Design, Monostate pattern")]
        private AdapterStatusMonitorImplementation AdapterStatusMonitorImpl
        {
            get { return _adapterMonitorImplementation; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs on the adapter worker thread. MediaConnect, Bind and AdapterArrival each add an
        /// entry, so one adapter can appear several times. MediaDisconnect and AdapterRemoval
        /// remove the first entry equal to e. Unbind removes every entry with the same name.
        /// </summary>
        private void OnAdapterChanged(object sender, NetworkAdapterChangedEventArgs e)
        {
            lock (LockObject)
            {
                switch (e.Notifications)
                {
                    case NetworkNotificationTypes.MediaConnect:
                    case NetworkNotificationTypes.Bind:
                    case NetworkNotificationTypes.AdapterArrival:
                        _existingNetworkAdapters.Add(e);
                        break;
                    case NetworkNotificationTypes.MediaDisconnect:
                    case NetworkNotificationTypes.AdapterRemoval:
                        _existingNetworkAdapters.Remove(e);
                        break;
                    case NetworkNotificationTypes.Unbind:
                        // Walks backwards so RemoveAt does not shift entries not yet visited.
                        for (var i = _existingNetworkAdapters.Count - 1; i >= 0; i--)
                        {
                            if (_existingNetworkAdapters[i].Name == e.Name)
                            {
                                _existingNetworkAdapters.RemoveAt(i);
                            }
                        }
                        break;
                }
            }

            // Callbacks get every notification type, including ones that leave the cache
            // unchanged.
            NotifyAttachedAdapterCallbacks(e);
        }

        private void OnDeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            if (e.Attached)
            {
                lock (LockObject)
                {
                    List<DeviceChangedEventArgs> deviceClassResults;
                    deviceClassResults = _existingDevices.FindAll(args => args.Name.Equals(e.Name));
                    // An attach is cached only once per name and device class, so repeated attach
                    // events do not duplicate the replay.
                    if (deviceClassResults == null || deviceClassResults.Find(args => args.DeviceClass.Equals(e.DeviceClass)) == null)
                    {
                        _existingDevices.Add(e);
                    }
                }
            }
            else if (!e.Attached)
            {
                lock (LockObject)
                {
                    // A detach drops every cached entry with the same name and class.
                    _existingDevices.RemoveAll(args => args.Name == e.Name && args.DeviceClass == e.DeviceClass);
                }
            }

            NotifyAttachedDeviceCallbacks(e);
        }

        private void NotifyAttachedAdapterCallbacks(NetworkAdapterChangedEventArgs eventArgs)
        {
            Action<NetworkAdapterChangedEventArgs>[] copyOfCallbacks;
            lock (LockObject)
            {
                // The snapshot lets callbacks register or unregister while notification is running
                // without changing the collection being iterated.
                copyOfCallbacks = _adapterCallbacks.ToArray();
            }

            // invoke the notification callbacks outside of the lock to avoid deadlock
            foreach (var callback in copyOfCallbacks)
            {
                callback(eventArgs);
            }
        }

        private void NotifyAttachedDeviceCallbacks(DeviceChangedEventArgs eventArgs)
        {
            Action<DeviceChangedEventArgs>[] copyOfCallbacks;
            lock (LockObject)
            {
                copyOfCallbacks = _callBacks.Keys.ToArray();
            }

            // invoke the notification callbacks outside of the lock to avoid deadlock
            foreach (var callback in copyOfCallbacks)
            {
                callback(eventArgs);
            }
        }

        private void ReportExistingDevices(Action<DeviceChangedEventArgs> notificationCallback)
        {
            DeviceChangedEventArgs[] copyOfExistingDevices;
            lock (LockObject)
            {
                copyOfExistingDevices = _existingDevices.ToArray();
            }

            // invoke the notification callbacks outside of the lock to avoid deadlock
            foreach (var deviceArgs in copyOfExistingDevices)
            {
                notificationCallback(deviceArgs);
            }
        }

        private void ReportExistingAdapters(Action<NetworkAdapterChangedEventArgs> callback)
        {
            NetworkAdapterChangedEventArgs[] copyOfExistingAdapters;
            lock (LockObject)
            {
                copyOfExistingAdapters = _existingNetworkAdapters.ToArray();
            }

            // invoke the notification callbacks outside of the lock to avoid deadlock
            foreach (var adapter in copyOfExistingAdapters)
            {
                callback(adapter);
            }
        }
        #endregion

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "By design")]
        private void Dispose(bool disposing)
        {
            // Only the first call does any work. The finalizer path leaves the shared
            // implementations untouched.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                bool lastInstance;
                lock (LockObject)
                {
                    lastInstance = --_instanceCount == 0;
                }

                // Unsubscribes this instance's handler. Only the last instance disposes the shared
                // implementation and sets the static field to null, which every DeviceMonitor reads.
                if (_deviceMonitorImplementation != null)
                {
                    _deviceMonitorImplementation.DeviceChanged -= OnDeviceChanged;

                    if (lastInstance)
                    {
                        _deviceMonitorImplementation.Dispose();
                        _deviceMonitorImplementation = null;
                    }
                }

                if (_adapterMonitorImplementation != null)
                {
                    _adapterMonitorImplementation.AdapterChanged -= OnAdapterChanged;

                    if (lastInstance)
                    {
                        _adapterMonitorImplementation.Dispose();
                        _adapterMonitorImplementation = null;
                    }
                }
            }
        }

        private bool _disposed;
    }
}
